using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Global;
using NordeRix.Revit.Extentions.Common.Controls;
using NordeRix.Revit.SmartWalls.UI.Controllers;
using Xunit;

namespace NordeRix.Tests.SmartWalls
{
    /// <summary>Modify Elements as Core.ModifyElements opens it, with SmartWalls' menu controller.</summary>
    public class ModifyElementsTests
    {
        [Fact]
        public void TheFormListsTheSelectedWallsSetsEditsAndItsWallJoinsItemsAskForCoresCases()
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Modify"))
            {
                transaction.Start();
                Wall a = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));
                Wall b = RevitStandIn.NewWall(doc, new XYZ(10, 0, 0), new XYZ(10, 10, 0));
                uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { a.Id, b.Id, a.LevelId });
                var expected = new Dictionary<string, FormExitCodes>
                {
                    { "menuItemDisallowJoins", FormExitCodes.DisAllowCustomization },
                    { "menuItemAllowJoins", FormExitCodes.AllowCustomization },
                    { "menuItemDisallowWallJoinsAtEnd", FormExitCodes.GapByTypeConfiguration },
                };
                foreach (var code in expected)
                {
                    var form = new MODIFY2_TEST { CategoryIds = new HashSet<long> { (long)BuiltInCategory.OST_Walls }, FormController = new Modify2MenuController() };
                    List<long> rows = null;
                    form.Shown += (sender, e) =>
                    {
                        var table = (DataTable)form.elementBrowser.bidBrowser.dataGridView.DataSource;
                        rows = table.Rows.Cast<DataRow>().Select(r => ((NordeRix.ElementExtentions.ElementInfoCS)r["AGAElementHid"]).Element.Id.Value).ToList();
                        table.Rows[0]["Base Offset"] = "500";
                        var main = (ToolStripMenuItem)form.elementBrowser.bidBrowser.cmGrid.Items["menuItemWallJoinsMain"];
                        ((ToolStripMenuItem)main.DropDownItems[code.Key]).PerformClick();
                    };

                    DialogResult result = form.ShowDialog(uiApp, "Modify Elements");

                    Assert.Equal((DialogResult.OK, code.Value), (result, form.ExitCode));
                    Assert.Equal(new[] { a.Id.Value, b.Id.Value }, rows);
                    Assert.Equal(500 / 304.8, a.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble(), 9);
                }
                transaction.RollBack();
            }
        }
    }
}
