using System.Windows.Forms;
using Ac.AppApi.Components;

namespace NordeRix.CommonControls.About
{
    /// <summary>The About box: the package, its version and installation, the component and a text.</summary>
    public class FormAbout : Form
    {
        public FormAbout(InstalledPackage installedPackage, Package package, string componentId, string info)
        {
            Text = package.DisplayName;
            Width = 460;
            Height = 280;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            var label = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                Text = package.DisplayName + "\n"
                    + "Version " + package.Definition.VersionMajor + "." + package.VersionMinor + "." + package.VersionBuild + "\n"
                    + "Installed: " + installedPackage.Name + " (" + installedPackage.Location + ")\n"
                    + "Component: " + componentId + "\n\n" + info,
            };
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public static void ShowAboutInfo(InstalledPackage installedPackage, Package package, string componentId, string info)
        {
            using (var form = new FormAbout(installedPackage, package, componentId, info))
            {
                form.ShowDialog();
            }
        }
    }
}
