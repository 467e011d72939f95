using System.Windows;
using NordeRix.Common.UI;
using NordeRix.SplitExtentions.View.ViewModels;
using NordeRix.Wpf.Extensions.Base;
using NordeRix.Wpf.Preload;

namespace NordeRix.SplitExtentions.View.ProfileSplitSettings
{
    /// <summary>
    /// Shows a SplitBySpacingSettingViewModel; its buttons call the view model, which closes the
    /// window through CloseView.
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

        private SplitBySpacingSettingViewModel ViewModel => (SplitBySpacingSettingViewModel)DataContext;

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

        private void ButtonAdd_Click(object sender, RoutedEventArgs e) => ViewModel.Add(textName.Text);

        private void ButtonRename_Click(object sender, RoutedEventArgs e) => ViewModel.Rename(textName.Text);

        private void ButtonDelete_Click(object sender, RoutedEventArgs e) => ViewModel.Delete();

        private void ButtonOk_Click(object sender, RoutedEventArgs e) => ViewModel.Ok();
    }
}
