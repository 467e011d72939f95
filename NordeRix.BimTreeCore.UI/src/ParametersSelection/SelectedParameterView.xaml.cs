/*
 * Code-behind for a user control whose two preview key-down handlers each pass the pressed key to
 * the SelectRowByKeyPress extension of the sending DataGrid, discarding any exception it throws.
 */
using System.Windows.Controls;
using System.Windows.Input;
using NordeRix.Common.ExtensionMethods;

namespace NordeRix.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Interaction logic for SelectedParameterView.xaml
    /// </summary>
    public partial class SelectedParameterView : UserControl
    {
        public SelectedParameterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Preview events tunnel, so this runs before the grid handles the key itself.
        /// </summary>
        private void AvailableParametersDatagrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid d) d.SelectRowByKeyPress(e.Key);
            }
            catch (System.Exception) { }
        }

        private void SelectedParametersDatagrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid d) d.SelectRowByKeyPress(e.Key);
            }
            catch (System.Exception) { }
        }
    }
}
