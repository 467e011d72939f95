using System.Windows;
using Autodesk.Revit.DB;
using NordeRix.Revit.FramingExtensions4D.ViewModels.SmartWalls;

namespace NordeRix.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// The grid of the wall types' layers and the wall types they decompose to; OK keeps the
    /// links in the document (inside the caller's transaction).
    /// </summary>
    public partial class HostLinkWindow : Window
    {
        private readonly WallTypeToDecomoseWallsConfig _config;

        public HostLinkWindow(Document doc, WallTypeToDecomoseWallsConfig config)
        {
            InitializeComponent();
            _config = config;
            DataContext = config;
            if (config.SelectedFrameHostType != null)
            {
                linksGrid.ScrollIntoView(config.SelectedFrameHostType);
            }
        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            _config.Save();
            DialogResult = true;
        }
    }
}
