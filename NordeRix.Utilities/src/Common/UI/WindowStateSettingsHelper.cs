using System.Windows;

namespace NordeRix.Common.UI
{
    public static class WindowStateSettingsHelper
    {
        /// <summary>
        /// Centres a loaded window on the mouse pointer.
        /// </summary>
        public static void SetFormLocationByMouse(Window window)
        {
            System.Drawing.Point mouse = System.Windows.Forms.Control.MousePosition;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = mouse.X - window.ActualWidth / 2;
            window.Top = mouse.Y - window.ActualHeight / 2;
        }
    }
}
