using System.Windows;
using System.Windows.Controls;

namespace NordeRix.SmartBrowser.Mui
{
    /// <summary>
    /// A XAML MUI code-behind class hack.
    /// </summary>
    public class SmartBrowserMuiHack
    {
    }
}
