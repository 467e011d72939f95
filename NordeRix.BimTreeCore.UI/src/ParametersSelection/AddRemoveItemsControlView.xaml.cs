/*
 * Code-behind for a user control with no logic beyond building its content from XAML markup.
 */
using System.Windows.Controls;

namespace NordeRix.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Interaction logic for AddRemoveItemsControlView.xaml
    /// </summary>
    public partial class AddRemoveItemsControlView : UserControl
    {
        public AddRemoveItemsControlView()
        {
            InitializeComponent();
        }
    }
}
