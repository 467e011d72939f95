using NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.View.Converter;
using System.Windows.Controls;

namespace NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterSetUserControlAutoSize.xaml
    /// </summary>
    public partial class FilterSetUserControlAutoSize : UserControl
    {
        /// <summary>
        /// Only builds the XAML tree; this variant adds no code of its own here.
        /// </summary>
        public FilterSetUserControlAutoSize()
        {
            InitializeComponent();
        }
    }
}
