/*
 * A user control whose code-behind only builds the layout declared in its XAML.
 */
namespace NordeRix.Revit.SmartWalls.UI.InterlockSplit {
  using System.Windows.Controls;

  /// <summary>
  /// InterlockSplitSettingView
  /// </summary>
  public partial class InterlockSplitSettingView: UserControl {
    /// <summary>
    /// InterlockSplitSettingView
    /// </summary>
    public InterlockSplitSettingView() {
      InitializeComponent();
    }
  }
}
