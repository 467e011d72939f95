namespace NordeRix.Wpf.Controls
{
    /// <summary>
    /// Created and discarded by the preloader, so this assembly is loaded before a view needs it.
    /// </summary>
    public class Preload
    {
    }
}
