/*
 * Forces several WPF-related assemblies to load by constructing one instance of a type from each
 * and throwing it away. The loading cost is therefore paid when Load runs instead of at first use.
 */
using Ac.WpfControls;
using NordeRix.TreeListViewControl;
using NordeRix.HelpWindow;

namespace NordeRix.Wpf.Preload;

public static class Preloader
{
    /// <summary>
    /// Each object exists only for the side effect of its creation. Calling Load again builds fresh
    /// instances, but the assemblies are already loaded.
    /// </summary>
    public static void Load()
    {
        // Preload WpfStylesPreload
        _ = new Extensions.WpfStylesPreload();

        // Preload WpfStylesPreload
        _ = new Wpf.Styles.WpfStylesPreload();

        // Preload Controls Preload
        _ = new NordeRix.Wpf.Controls.Preload();

        // Preload Common Preload
        _ = new NordeRix.Wpf.Common.Preload();

        // Preload IntegerUpDown
        _ = new IntegerUpDown();

        // Preload TreeListViewCustom

        _ = new TreeListViewCustom.TextChangedBehavior();

        #region ToolTipModlessWindow
        _ = new ToolTipModlessWindow.HelpItem();
        #endregion

        #region Microsoft.Xaml.Behaviors
        // Microsoft.Xaml.Behaviors
        _ = new Microsoft.Xaml.Behaviors.Media.PlaySoundAction();
        #endregion
    }
}
