namespace NordeRix.Wpf.Extensions
{
    /// <summary>
    /// Created and discarded before a window opens, so this assembly is loaded before its XAML needs it.
    /// </summary>
    public class WpfStylesPreload
    {
    }
}
