using NordeRix.BimCore.RevitFamilyLoading;
using NordeRix.Repository;
using NordeRix.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace NordeRix.CommonControls.LoadFamilies
{
    /// <summary>
    /// Interaction logic for MultiSelectItemsWithButtonControl.xaml
    /// </summary>
    public partial class MultiSelectItemsWithButtonControl : UserControl
    {
        /// <summary>
        /// Loads the XAML-defined layout; the constructor sets no data context or state of its own.
        /// </summary>
        public MultiSelectItemsWithButtonControl()
        {
            InitializeComponent();
        }
    }
}
