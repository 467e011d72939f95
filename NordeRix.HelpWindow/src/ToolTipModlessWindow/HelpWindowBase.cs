using System;
using System.Windows;

namespace NordeRix.HelpWindow.ToolTipModlessWindow
{
    /// <summary>
    /// Window that keeps a modeless help window at its right edge. A derived window's XAML wires
    /// LocationChanged and SizeChanged to the handlers below, so the help window follows it.
    /// </summary>
    public class HelpWindowBase : Window
    {
        /// <summary>
        /// The open help window, or null when none is shown.
        /// </summary>
        public Window ModlessHelpWindow { get; set; }

        protected void TreeConfigMainWindow_OnLocationChanged(object sender, EventArgs e)
        {
            PlaceHelpWindow();
        }

        protected void TreeConfigMainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            PlaceHelpWindow();
        }

        private void PlaceHelpWindow()
        {
            if (ModlessHelpWindow == null)
            {
                return;
            }
            ModlessHelpWindow.Left = Left + ActualWidth;
            ModlessHelpWindow.Top = Top;
        }
    }
}
