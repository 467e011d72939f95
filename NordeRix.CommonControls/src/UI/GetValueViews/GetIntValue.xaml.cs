using System.Windows;

namespace NordeRix.CommonControls.UI.GetValueViews
{
    /// <summary>Asks for a whole number; OK closes it with true, Cancel with false.</summary>
    public partial class GetIntValue : Window
    {
        public GetIntValue(GetIntValueViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
