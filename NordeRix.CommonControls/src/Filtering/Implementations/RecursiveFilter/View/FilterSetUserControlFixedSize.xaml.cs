using NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.View.Converter;
using System.Windows.Controls;

namespace NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterSetUserControlFixedSize.xaml
    /// </summary>
    public partial class FilterSetUserControlFixedSize : UserControl
    {
        /// <summary>
        /// Only builds the XAML tree; this variant adds no code of its own here.
        /// </summary>
        public FilterSetUserControlFixedSize()
        {
            InitializeComponent();
        }
    }
}
