namespace NordeRix.HelpWindow.ToolTipModlessWindow
{
    /// <summary>
    /// An entry of the help window; the preloader creates one so this assembly is loaded early.
    /// </summary>
    public class HelpItem
    {
    }
}
