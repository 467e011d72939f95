using System.Windows.Controls;

namespace NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// The configurations of a repository in one row: the view model's Configurations to choose
    /// its CurrentConfig from.
    /// </summary>
    public partial class ManageRepositoriesHorizontalOptionsView : UserControl
    {
        public ManageRepositoriesHorizontalOptionsView()
        {
            InitializeComponent();
        }
    }
}
