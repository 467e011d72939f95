/*
 * Code-behind for a user control whose content is built entirely from its XAML markup.
 */
using System.Windows.Controls;
using NordeRix.Wpf.Preload;

namespace NordeRix.BimTreeCore.UI.Grouping
{
    /// <summary>
    /// Interaction logic for SimpleSelectItemsView.xaml
    /// </summary>
    public partial class SimpleSelectItemsView : UserControl
    {
        public SimpleSelectItemsView()
        {
            // Preloading happens before the markup is built.
            Preloader.Load();
            InitializeComponent();
        }
    }
}
