/*
 * WPF user control code-behind; its constructor only loads the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace NordeRix.CommonControls.UI.ItemsSelection
{
    public partial class ListViewItemSelectionView : UserControl
	{
		public ListViewItemSelectionView()
		{
			InitializeComponent();
		}
	}
}
