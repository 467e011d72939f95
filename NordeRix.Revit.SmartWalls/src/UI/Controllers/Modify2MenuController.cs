/*
 * Adds a wall-joins submenu with three commands to the element browser's grid context menu, and
 * hides the inherited wall joins item each time that menu opens. InitController must run first: it
 * captures the browser, application and active document, runs the base setup, builds the new
 * items, and subscribes to the menu's Opening event. None of the command handlers changes the
 * model itself. Each one sets an exit code on the hosting form, marks the dialog OK, stores the
 * browser state and closes the form, so whatever reads the exit code after the dialog closes
 * decides what happens. Exceptions in these handlers are caught and ignored.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using NordeRix.Revit.Extentions.Common.Controls;
using NordeRix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using NordeRix.Revit.Extentions.Common.Interfaces;
using NordeRix.Revit.UnitUtilities;

using Autodesk.Revit.DB;
using NordeRix.Revit.MenuBuilder;
using Ac.Mui;

using NordeRix.Revit.Extentions.Common;

namespace NordeRix.Revit.SmartWalls.UI.Controllers
{
    public class Modify2MenuController : Modify2CommonCommandsCntroller, IModifyElementsController2
    {
        public ElementBrowserModify2 _elementBrowser;
        private UIApplication _uiApp;
        private Document _document;
        

        protected ToolStripMenuItem menuItemChangeGapDistanceToDefault;
        protected ToolStripMenuItem menuItemAllowJoins;
        protected ToolStripMenuItem menuItemDisallowJoins;
        protected ToolStripMenuItem menuItemWallJoinsMain;

        /// <summary>
        /// The fields and GridContextMenu are assigned before the base call, and the base call
        /// comes before InitalizeMenuCommands. That last method inserts relative to
        /// menuItemReplaceDoor, which is not declared in this class, so the base setup runs first.
        /// </summary>
        public void InitController(ref ElementBrowserModify2 elementBrowser)
        {
            _elementBrowser = elementBrowser;
            _uiApp = _elementBrowser.uiApp;
            _document = _elementBrowser.uiApp.ActiveUIDocument.Document;
            GridContextMenu = elementBrowser.bidBrowser.GridContextMenu;

            base.InitController(ref elementBrowser);
            InitalizeMenuCommands();
 
            ((ToolStripDropDown)elementBrowser.bidBrowser.cmGrid).Opening += new System.ComponentModel.CancelEventHandler(cmGrid_Opening);

           
        }

        public virtual void InitalizeMenuCommands()
        {
            // The menu is fetched again here, so a subclass that calls or overrides this method
            // works against the browser's current menu.
            GridContextMenu = _elementBrowser.bidBrowser.GridContextMenu;

          

            menuItemDisallowJoins = new ToolStripMenuItem(); // add a disallow option
            menuItemDisallowJoins.Name = "menuItemDisallowJoins";
            menuItemDisallowJoins.Size = new System.Drawing.Size(203, 22);
         
            menuItemDisallowJoins.Text = Ac.Mui.Localization.GetString("commandCustomDisAllow");
            menuItemDisallowJoins.Click += new EventHandler(menuItemDisAllowWallJoinsAtEnd_ClickNEW);

            menuItemAllowJoins = new ToolStripMenuItem();  // add an allow option
            menuItemAllowJoins.Name = "menuItemAllowJoins";
            menuItemAllowJoins.Size = new System.Drawing.Size(203, 22);
      
            menuItemAllowJoins.Text = Ac.Mui.Localization.GetString("commandCustomAllow");
            menuItemAllowJoins.Click += new EventHandler(menuItemAllowWallJoinsAtEnd_ClickNEW);  

            menuItemChangeGapDistanceToDefault = new ToolStripMenuItem(); // add a reset gap distance option
            menuItemChangeGapDistanceToDefault.Name = "menuItemDisallowWallJoinsAtEnd";
            menuItemChangeGapDistanceToDefault.Size = new System.Drawing.Size(203, 22);
            menuItemChangeGapDistanceToDefault.Click += new EventHandler(menuItemChangeGapDistance_ClickNEW);
            menuItemChangeGapDistanceToDefault.Text = Ac.Mui.Localization.GetString("commandChangeGapToDefault");
    

            menuItemWallJoinsMain = new ToolStripMenuItem(); // submenu holding the wall join options
            // The order in this array is the order the three commands appear in the submenu:
            // disallow, allow, then reset gap.
            menuItemWallJoinsMain.DropDownItems.AddRange(new ToolStripItem[] { menuItemDisallowJoins, menuItemAllowJoins, menuItemChangeGapDistanceToDefault });
            menuItemWallJoinsMain.Name = "menuItemWallJoinsMain";
            menuItemWallJoinsMain.Size = new System.Drawing.Size(203, 22);
            menuItemWallJoinsMain.Text = Ac.Mui.Localization.GetString("menuItemWallJoins");
            

            // The submenu goes directly above the door item. For example, if the door item sits at
            // index 4, the submenu takes index 4 and the door item moves to 5. If the door item is
            // not in the list, IndexOf returns -1 and Insert throws.
            int ndxMItemDoor = GridContextMenu.Items.IndexOf(menuItemReplaceDoor);
            GridContextMenu.Items.Insert(ndxMItemDoor, menuItemWallJoinsMain);

          
        }

        /// <summary>
        /// This runs on every opening of the grid menu, so the inherited item is hidden again each
        /// time. Any exception is swallowed so that the menu still opens.
        /// </summary>
        public virtual void cmGrid_Opening(object sender, EventArgs e)
        {
            // Hide the base wall joins menu item.
            try
            {
                if (menuItemWallJoins != null)
                {
                    menuItemWallJoins.Visible = false;
                }
            }
            catch { }
        }

        

        private void menuItemDisAllowWallJoinsAtEnd_ClickNEW(object sender, EventArgs e)
        {
            try
            {
                // If the form is not a MODIFY2_TEST, fm is null and the next line throws. The
                // catch then leaves the form open with no exit code set.
                var fm = _elementBrowser.FindForm() as MODIFY2_TEST;
                fm.ExitCode = NordeRix.Global.FormExitCodes.DisAllowCustomization;    // execute the command
                fm.DialogResult = DialogResult.OK;
                // The state is stored before Close, while the browser is still on an open form.
                _elementBrowser.StoreFormState();  // save the form state for the next run.
                fm.Close();
            }
            catch { }
        }

        private void menuItemAllowWallJoinsAtEnd_ClickNEW(object sender, EventArgs e)
        {
            try
            {
                var fm = _elementBrowser.FindForm() as MODIFY2_TEST;
                // The only difference from the disallow handler is the exit code,
                // AllowCustomization.
                fm.ExitCode = NordeRix.Global.FormExitCodes.AllowCustomization;    // execute the command
                fm.DialogResult = DialogResult.OK;
                _elementBrowser.StoreFormState();  // save the form state for the next run.
                fm.Close();
            }
            catch { }
        }

        private void menuItemChangeGapDistance_ClickNEW(object sender, EventArgs e)
        {
            try
            {
                var fm = _elementBrowser.FindForm() as MODIFY2_TEST;
                // The exit code GapByTypeConfiguration is what separates the reset-gap command
                // from the two join commands, which otherwise take identical steps.
                fm.ExitCode = NordeRix.Global.FormExitCodes.GapByTypeConfiguration;    // execute the command
                fm.DialogResult = DialogResult.OK;
                _elementBrowser.StoreFormState();  // save the form state for the next run.
                fm.Close();
            }
            catch { }
        }


    }
}
