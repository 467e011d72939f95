/*
 * Code-behind for a user control whose constructor only builds the content declared in its XAML
 * markup.
 */
using System.Windows.Controls;

namespace NordeRix.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Interaction logic for OrderItemsControlView.xaml
    /// </summary>
    public partial class OrderItemsControlView : UserControl
    {
        public OrderItemsControlView()
        {
            InitializeComponent();
        }
    }
}
