using System.Windows;
using NordeRix.Revit.SmartWalls.UI.ViewModels;

namespace NordeRix.Revit.SmartWalls.UI.DoorSplitSettings
{
    /// <summary>
    /// Shows an AroundDoorSplitSettingsViewModel; OK saves through it, and it closes the window.
    /// </summary>
    public partial class AroundDoorSplitSettingsWindow : Window
    {
        public AroundDoorSplitSettingsWindow()
        {
            InitializeComponent();
        }

        public void CloseView(bool result)
        {
            DialogResult = result;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            ((AroundDoorSplitSettingsViewModel)DataContext).Save();
        }
    }
}
