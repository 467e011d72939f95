/*
 * A modify-settings window that behaves the same as InterlockSplitSettingMainView. When it loads,
 * it can move to the mouse position and then calls ViewLoaded on a ViewModelBase DataContext.
 * Closing through CloseView or by any other means detaches CloseView from the view model's Close
 * event.
 */
namespace NordeRix.Revit.SmartWalls.UI.InterlockSplit {
  using NordeRix.Common.UI;
  using NordeRix.Wpf.Extensions.Base;
  using NordeRix.Wpf.Preload;
  using System.Windows;

  /// <summary>
  /// ModifyInterlockSplitSettingMainView.xaml 的交互逻辑
  /// </summary>
  public partial class ModifyInterlockSplitSettingMainView: Window {
    #region SetLocationByMouse
    private bool _setlocationByMouse;
    #endregion SetLocationByMouse

    #region InterlockSplitSettingMainView
    /// <summary>
    /// set setlocationByMouse = true to place the view at the mouse position
    /// </summary>
    public ModifyInterlockSplitSettingMainView(bool setlocationByMouse) {
      Preloader.Load();
      _setlocationByMouse = setlocationByMouse;
      InitializeComponent();
      Loaded += OptionsMainView_Loaded;
      Closed += OptionsMainView_Closed;
    }
    #endregion InterlockSplitSettingMainView

    #region CloseView
    /// <summary>
    /// DataContext is read here rather than in the constructor, so it reflects whatever the caller
    /// assigned before the window loaded.
    /// </summary>
    private void OptionsMainView_Loaded(object sender, RoutedEventArgs e) {
      if(_setlocationByMouse) {
        WindowStateSettingsHelper.SetFormLocationByMouse(this);
      }

      (DataContext as ViewModelBase)?.ViewLoaded();
    }
    #endregion CloseView

    /// <summary>
    /// CloseView
    /// </summary>
    public void CloseView(bool b) {
      // This assignment throws unless the window was opened modally with ShowDialog.
      DialogResult = b;
      if(DataContext is ViewModelBase vm) vm.Close -= CloseView;
      Closed -= OptionsMainView_Closed;
      Close();
    }

    /// <summary>
    /// This covers closes that do not pass through CloseView, such as the title-bar close button.
    /// </summary>
    private void OptionsMainView_Closed(object sender, System.EventArgs e) {
      if(DataContext is ViewModelBase vm) vm.Close -= CloseView;
    }
  }
}
