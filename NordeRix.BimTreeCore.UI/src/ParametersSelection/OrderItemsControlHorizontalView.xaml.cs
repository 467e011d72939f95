/*
 * Code-behind for a user control that does nothing beyond building its content from its XAML
 * markup.
 */
using System.Windows.Controls;

namespace NordeRix.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Interaction logic for OrderItemsControlHorizontalView.xaml
    /// </summary>
    public partial class OrderItemsControlHorizontalView : UserControl
    {
        public OrderItemsControlHorizontalView()
        {
            InitializeComponent();
        }
    }
}
