using System.Windows.Forms;
using Autodesk.Revit.UI;
using NordeRix.Utilities.AppDomainUtils;

namespace NordeRix.Revit.Extentions.BID.WallJoins.Configuration
{
    /// <summary>
    /// The user's wall-join settings, kept in the application data.
    /// </summary>
    public class WallJoinsConfiguration
    {
        public const string FileName = "WallJoinsConfiguration.xml";

        /// <summary>Disallowing joins opens the type's gap only at ends joined to other walls; otherwise at every end.</summary>
        public bool ShortenOnlyJoinedEnds { get; set; } = true;

        public static WallJoinsConfiguration Load() =>
            ApplicationData.DeserializeXml(typeof(WallJoinsConfiguration), FileName) as WallJoinsConfiguration ?? new WallJoinsConfiguration();

        /// <summary>Shows the settings for editing; OK saves them.</summary>
        public static void ShowConfigurationForm(UIApplication uiApp, string title)
        {
            WallJoinsConfiguration configuration = Load();
            using (var form = new Form { Text = title, Width = 420, Height = 300, StartPosition = FormStartPosition.CenterScreen })
            {
                var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = configuration, ToolbarVisible = false };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Controls.AddRange(new Control[] { grid, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    ApplicationData.SerializeXml(configuration, FileName);
                }
            }
        }
    }
}
