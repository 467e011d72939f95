/*
 * WPF user control code-behind whose constructor only loads the markup-defined layout and adds no
 * logic of its own.
 */
using System.Windows.Controls;

namespace NordeRix.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// Логика взаимодействия для SimpleMultiSelectionUserControl.xaml
    /// </summary>
    public partial class SimpleMultiSelectionUserControl : UserControl
    {
        public SimpleMultiSelectionUserControl()
        {
            // Named elements from the markup stay null until this call builds them.
            InitializeComponent();
        }
    }
}
