using NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel.Interfaces;
using NordeRix.Repository.Helpers;
using NordeRix.ViewModels;
using System.Windows.Controls;

namespace NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterRuleUserControl.xaml
    /// </summary>
    public partial class FilterRuleUserControl : UserControl
    {
        /// <summary>
        /// This code-behind only builds the XAML tree; the rule view sets no properties, handlers
        /// or data context here.
        /// </summary>
        public FilterRuleUserControl()
        {
            InitializeComponent();
        }
    }
}
