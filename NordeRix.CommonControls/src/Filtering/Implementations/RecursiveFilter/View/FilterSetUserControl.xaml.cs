using NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.View.Converter;
using System.Windows.Controls;

namespace NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterSetUserControl.xaml
    /// </summary>
    public partial class FilterSetUserControl : UserControl
    {
        /// <summary>
        /// Only builds the XAML tree; no properties, handlers or data context are set here.
        /// </summary>
        public FilterSetUserControl()
        {
            InitializeComponent();
        }
    }
}
