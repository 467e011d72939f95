using System.Windows.Forms;
using Ac.Mui;

namespace NordeRix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>The commands every Modify Elements browser offers in its grid menu; programs derive their own controller from it.</summary>
    public class Modify2CommonCommandsCntroller
    {
        public ContextMenuStrip GridContextMenu;
        public ToolStripMenuItem menuItemWallJoins;
        public ToolStripMenuItem menuItemReplaceDoor;

        /// <summary>Adds the common items to the browser's grid menu.</summary>
        public void InitController(ref ElementBrowserModify2 elementBrowser)
        {
            GridContextMenu = elementBrowser.bidBrowser.GridContextMenu;
            menuItemWallJoins = new ToolStripMenuItem { Name = "menuItemWallJoins", Text = Localization.GetString("menuItemWallJoins") };
            // No action of its own: it stays, hidden, as the place programs insert their items above.
            menuItemReplaceDoor = new ToolStripMenuItem { Name = "menuItemReplaceDoor", Text = Localization.GetString("menuItemReplaceDoor"), Visible = false };
            GridContextMenu.Items.AddRange(new ToolStripItem[] { menuItemWallJoins, menuItemReplaceDoor });
        }
    }
}
