using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace NordeRix.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// The dialog editing the decomposition settings; OK saves them.
    /// </summary>
    public class DecomposeWallsConfiguration : Form
    {
        private readonly CheckBox checkBoxDeleteOriginalWall;
        private readonly CheckBox checkBoxUseLinkedWallTypes;

        public DecomposeWallsConfiguration(DecomposeWallsSettings settings)
        {
            checkBoxDeleteOriginalWall = new CheckBox { Text = "Delete the decomposed wall", Name = "checkBoxDeleteOriginalWall", Checked = settings.DeleteOriginalWall, Dock = DockStyle.Top, AutoSize = true };
            checkBoxUseLinkedWallTypes = new CheckBox { Text = "Use the wall types linked to the layers", Name = "checkBoxUseLinkedWallTypes", Checked = settings.UseLinkedWallTypes, Dock = DockStyle.Top, AutoSize = true };
            var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttonOk.Click += (sender, e) => Settings.Save();
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOk });
            Controls.AddRange(new Control[] { checkBoxUseLinkedWallTypes, checkBoxDeleteOriginalWall, buttons });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            Height = 160;
        }

        /// <summary>
        /// The settings as the dialog shows them.
        /// </summary>
        private DecomposeWallsSettings Settings => new DecomposeWallsSettings
        {
            DeleteOriginalWall = checkBoxDeleteOriginalWall.Checked,
            UseLinkedWallTypes = checkBoxUseLinkedWallTypes.Checked,
        };

        public static void ShowConfigurationForm(UIApplication uiApp, string title, int width)
        {
            using (var form = new DecomposeWallsConfiguration(DecomposeWallsSettings.Load()) { Text = title, Width = width })
            {
                form.ShowDialog();
            }
        }
    }
}
