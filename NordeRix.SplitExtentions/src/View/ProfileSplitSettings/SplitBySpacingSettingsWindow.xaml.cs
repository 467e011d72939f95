using System.Windows;
using NordeRix.Common.UI;
using NordeRix.Wpf.Extensions.Base;
using NordeRix.Wpf.Preload;

namespace NordeRix.SplitExtentions.View.ProfileSplitSettings
{
    /// <summary>
    /// Shows a SplitBySpacingSettingViewModel; its buttons run the view model's commands, and OK
    /// closes the window through CloseView.
    /// </summary>
    public partial class SplitBySpacingSettingsWindow : Window
    {
        private readonly bool _setLocationByMouse;

        /// <summary>
        /// set setLocationByMouse = true to place the view at the mouse position
        /// </summary>
        public SplitBySpacingSettingsWindow(bool setLocationByMouse)
        {
            Preloader.Load();
            _setLocationByMouse = setLocationByMouse;
            InitializeComponent();
            Loaded += View_Loaded;
            Closed += View_Closed;
        }

        /// <summary>The caption of the spacing, which names what the spacing sizes.</summary>
        public string PanelSplitSpacingSizeLabel
        {
            get { return labelSpacing.Content as string; }
            set { labelSpacing.Content = value; }
        }

        public void CloseView(bool result)
        {
            DialogResult = result;
            if (DataContext is ViewModelBase vm) vm.Close -= CloseView;
            Closed -= View_Closed;
            Close();
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            if (_setLocationByMouse)
            {
                WindowStateSettingsHelper.SetFormLocationByMouse(this);
            }
            (DataContext as ViewModelBase)?.ViewLoaded();
        }

        private void View_Closed(object sender, System.EventArgs e)
        {
            if (DataContext is ViewModelBase vm) vm.Close -= CloseView;
        }
    }
}
