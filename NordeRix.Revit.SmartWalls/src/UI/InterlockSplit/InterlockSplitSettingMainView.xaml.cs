/*
 * A settings window that can place itself at the mouse cursor and then tells its view model, if it
 * is a ViewModelBase, that the view has loaded. CloseView sets DialogResult, detaches itself from
 * the view model's Close event and closes the window. A window closed any other way is detached
 * from Close by the Closed handler.
 */
namespace NordeRix.Revit.SmartWalls.UI.InterlockSplit {
  using NordeRix.Common.UI;
  using NordeRix.Wpf.Extensions.Base;
  using NordeRix.Wpf.Preload;
  using System.Windows;

  /// <summary>
  /// InterlockSplitSettingMainView
  /// </summary>
  public partial class InterlockSplitSettingMainView: Window {
    #region SetLocationByMouse
    private bool _setlocationByMouse;
    #endregion SetLocationByMouse

    #region InterlockSplitSettingMainView
    /// <summary>
    /// set setlocationByMouse = true to place the view at the mouse position
    /// </summary>
    public InterlockSplitSettingMainView(bool setlocationByMouse) {
      Preloader.Load();
      _setlocationByMouse = setlocationByMouse;
      InitializeComponent();
      // Placement and the view-model call wait for Loaded, so a DataContext assigned after
      // construction is still seen.
      Loaded += OptionsMainView_Loaded;
      Closed += OptionsMainView_Closed;
    }
    #endregion InterlockSplitSettingMainView

    #region CloseView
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
      // WPF only accepts DialogResult on a window shown with ShowDialog and throws otherwise.
      DialogResult = b;
      if(DataContext is ViewModelBase vm) vm.Close -= CloseView;
      // The Closed handler is removed first, because it would only repeat the detach done on the
      // previous line.
      Closed -= OptionsMainView_Closed;
      Close();
    }

    private void OptionsMainView_Closed(object sender, System.EventArgs e) {
      if(DataContext is ViewModelBase vm) vm.Close -= CloseView;
    }
  }
}
