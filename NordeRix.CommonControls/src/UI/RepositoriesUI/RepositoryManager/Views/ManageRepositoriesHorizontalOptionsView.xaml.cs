using System.Windows.Controls;

namespace NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// The configurations of a repository for a ManageRepositoriesViewModel: its Configurations to
    /// choose its CurrentConfig from, and a name to add a copy under, rename or delete.
    /// </summary>
    public partial class ManageRepositoriesHorizontalOptionsView : UserControl
    {
        public ManageRepositoriesHorizontalOptionsView()
        {
            InitializeComponent();
        }
    }
}
