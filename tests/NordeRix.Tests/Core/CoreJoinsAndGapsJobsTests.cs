using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.Revit.Extentions.Common.Controls;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Utilities.AppDomainUtils;
using Xunit;
using static NordeRix.Tests.RevitExtentions.WallJoinsManagerTests;

namespace NordeRix.Tests.Core
{
    [Collection("User files")]
    public class CoreJoinsAndGapsJobsTests
    {
        /// <summary>
        /// Runs the job; each step is done, in turn, on the next dialog of type T the job shows, and closes it.
        /// A dialog beyond the steps, or one whose step fails, is closed, and the failure thrown after the run.
        /// </summary>
        internal static Result RunWithDialogs<T>(UIApplication uiApp, string action, params Action<T>[] steps) where T : Form =>
            RunWithDialogs(() => CoreJobsTests.Run(uiApp, action), steps);

        internal static Result RunWithDialogs<T>(Func<Result> run, params Action<T>[] steps) where T : Form
        {
            var queue = new Queue<Action<T>>(steps);
            Exception failure = null;
            // A timer's tick is a message of the dialog's loop, which then sees the dialog closed.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None);
                if (form == null)
                {
                    return;
                }
                Action<T> step = queue.Count > 0 ? queue.Dequeue() : f => f.Close();
                try
                {
                    step(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                Result result = run();
                return failure == null ? result : throw failure;
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// Walls a and b, 0.656168 ft wide, meet at an L at (10, 0) ft, both selected, a picked near that end.
        /// With opened, the type's gap of 0.1 ft is opened there first; the job runs with the type's gap then
        /// set to gap. An opened end stands the gap clear of the other wall's face.
        /// </summary>
        [Theory]
        [InlineData("commandCustomDisAllow", null, false, 0.1, 9.571916, 0.428084, false, false)]
        [InlineData("commandDisAllowJoins", null, false, 0.1, 9.571916, 0.428084, false, false)]
        [InlineData("commandCustomAllow", null, true, 0.1, 10, 0, true, true)]
        [InlineData("commandAllowJoins", null, true, 0.1, 10, 0, true, true)]
        [InlineData("commandChangeGapToDefault", null, true, 0.3, 9.371916, 0.628084, false, false)]
        [InlineData("commandOnClickShorten", null, false, 0.1, 9.571916, 0, false, true)]
        [InlineData("commandOnClickLengthen", null, true, 0.1, 10, 0.428084, true, false)]
        [InlineData("commandOnClickReverse", null, false, 0.1, 9.571916, 0, false, true)]
        [InlineData("commandOnClickReverse", null, true, 0.1, 10, 0.428084, true, false)]
        [InlineData("commandModifyElements", "menuItemDisallowJoins", false, 0.1, 9.571916, 0.428084, false, false)]
        [InlineData("commandModifyElements", "menuItemAllowJoins", true, 0.1, 10, 0, true, true)]
        [InlineData("commandModifyElements", "menuItemDisallowWallJoinsAtEnd", true, 0.3, 9.371916, 0.628084, false, false)]
        public void JoinAndGapJobsSetTheWallEnds(string action, string menuItem, bool opened, double gap, double aEnd, double bStart, bool aJoins, bool bJoins)
        {
            WithLWalls((uiApp, a, b, gaps) =>
            {
                uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { a.Id, b.Id });
                uiApp.ActiveUIDocument.Selection.AddPick(a, new XYZ(9, 0.2, 0));
                if (opened)
                {
                    using (var transaction = new Transaction(a.Document, "Gaps"))
                    {
                        transaction.Start();
                        new WallJoinsManager(uiApp).DisallowWallJoinsToSelectedFormTypesConfig(new List<Wall> { a, b }, uiApp);
                        transaction.Commit();
                    }
                }
                gaps.AddUpdateType(a).GapDistanceNonStructural = gap;
                ApplicationData.SerializeXml(gaps, WallJoinsManager.wallTypesXmlFileName);
                List<long> rows = null;
                bool idleControlsShown = false;

                Result result = RunWithDialogs<MODIFY2_TEST>(uiApp, action, form =>
                {
                    idleControlsShown = ShowsIdleControls(form.elementBrowser.bidBrowser);
                    var table = (DataTable)form.elementBrowser.bidBrowser.dataGridView.DataSource;
                    rows = table.Rows.Cast<DataRow>().Select(r => ((ElementInfoCS)r["AGAElementHid"]).Element.Id.Value).ToList();
                    var main = (ToolStripMenuItem)form.elementBrowser.bidBrowser.cmGrid.Items["menuItemWallJoinsMain"];
                    ((ToolStripMenuItem)main.DropDownItems[menuItem]).PerformClick();
                }, form =>
                {
                    // Typed into a's cell, OK pressed while the cell is still being edited.
                    DataGridView grid = form.elementBrowser.bidBrowser.dataGridView;
                    grid.CurrentCell = grid.Rows[0].Cells["Base Offset"];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = "500";
                    form.buttonOk.PerformClick();
                });
                Array.ForEach(Directory.GetFiles(ApplicationData.FolderPath, "BID_MEMC02*"), File.Delete);

                Assert.Equal(Result.Succeeded, result);
                Assert.Equal((aEnd, bStart, aJoins, bJoins), (Math.Round(End(a, 1).X, 6), Math.Round(End(b, 0).Y, 6), Joins(a, 1), Joins(b, 0)));
                Assert.Equal((0.0, 10.0), (End(a, 0).X, End(b, 1).Y));
                Assert.Equal(menuItem == null ? null : new[] { a.Id.Value, b.Id.Value }, rows);
                Assert.False(idleControlsShown);
                Assert.Equal(menuItem == null ? 0 : 500 / 304.8, a.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble(), 9);
            });
        }

        /// <summary>
        /// A 10 m wall split in half with the type's gap of 20 mm, or two in-line walls meeting at 5 m; all walls
        /// selected, the jobs run with the type's gap then set to gap, each click on the second wall at 5.5 m.
        /// </summary>
        [Theory]
        [InlineData(true, 20, new[] { "commandCustomAllow" }, new[] { 0, 4.99, 5.01, 10.0 })]
        [InlineData(true, 40, new[] { "commandChangeGapToDefault" }, new[] { 0, 4.98, 5.02, 10.0 })]
        [InlineData(true, 40, new[] { "commandOnClickShorten", "commandOnClickLengthen", "commandChangeGapToDefault" }, new[] { 0, 4.98, 5.02, 10.0 })]
        [InlineData(false, 20, new[] { "commandCustomDisAllow" }, new[] { 0, 4.98, 5, 10.0 })]
        public void GapJobsKeepSplitPiecesAndLeaveTheGapBetweenInLineWalls(bool split, double gap, string[] actions, double[] ends)
        {
            UIApplication uiApp = RevitStandIn.NewModel(out List<Wall> walls, split ? new[] { new double[] { 0, 0, 10, 0 } } : new[] { new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 10, 0 } });
            Document doc = uiApp.ActiveUIDocument.Document;
            var gaps = new WallTypesXmlInformation();
            WallTypeGapInformation type = gaps.AddUpdateType(walls[0]);
            type.GapDistanceNonStructural = 20 / 304.8;
            UserFiles.WithWallTypeGaps(gaps, () =>
            {
                if (split)
                {
                    uiApp.ActiveUIDocument.Selection.AddPicks(walls);
                    CoreJobsTests.Run(uiApp, "cSplitWallsInHalf");
                }
                type.GapDistanceNonStructural = gap / 304.8;
                ApplicationData.SerializeXml(gaps, WallJoinsManager.wallTypesXmlFileName);
                List<Wall> all = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().OrderBy(w => End(w, 0).X).ToList();
                uiApp.ActiveUIDocument.Selection.SetElementIds(all.Select(w => w.Id).ToList());
                foreach (string action in actions)
                {
                    uiApp.ActiveUIDocument.Selection.AddPick(all[1], new XYZ(5.5 * RevitStandIn.M, 0, 0));
                    Assert.Equal(Result.Succeeded, CoreJobsTests.Run(uiApp, action));
                }

                Assert.Equal(ends, CoreJobsTests.Ends(doc));
            });
        }

        /// <summary>Whether the shown browser offers a button or grid menu item that has no action (Replace Door, "...", Grouping, Import from Excel).</summary>
        private static bool ShowsIdleControls(BidBrowser browser) => browser.cmGrid.Items["menuItemReplaceDoor"]?.Available == true
            || new[] { browser.btGeneric1, browser.buttonConfigureGrouping, browser.buttonImportFromExcel }.Any(b => b.Visible);

        [Fact]
        public void ModifyElementsOnAWallAndADoorAsksForOneCategoryInTheProgramsOwnText()
        {
            UIApplication uiApp = RevitStandIn.NewWallAcrossGrids(out Wall wall);
            FamilyInstance door = null;
            RevitStandIn.Build(wall.Document, () => door = RevitStandIn.NewDoor(wall, new XYZ(3, 0, 0)));
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { wall.Id, door.Id });
            string message = null;

            RunWithDialogs<Form>(uiApp, "commandModifyElements", form => message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string);

            Assert.Equal("Please select elements of one category only!", message);
        }

        /// <summary>A wall is selected; the job clears the selection, so the form lists the wall types alone.</summary>
        [Fact]
        public void GapByTypeConfigurationListsTheWallTypesAndSavesTheEditedGaps()
        {
            const string Allow = "Allow Join", Gap = "Gap Distance";
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Types"))
            {
                transaction.Start();
                ((WallType)new FilteredElementCollector(doc).OfClass(typeof(WallType)).First()).Duplicate("Thick");
                uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0)).Id });
                transaction.Commit();
            }
            var gaps = new WallTypesXmlInformation();
            gaps.WallTypes.Add(new WallTypeGapInformation { WallTypeName = "Thick", GapDistance = 0.1 });
            UserFiles.WithWallTypeGaps(gaps, () =>
            {
                DataTable shown = null;
                bool idleControlsShown = true;
                Result result = RunWithDialogs<ExportDataForm>(uiApp, "commandGapByTypeConfiguration", form =>
                {
                    idleControlsShown = ShowsIdleControls(form.elementBrowser2.bidBrowser);
                    shown = form.elementBrowser2._dataTable.Copy();
                    DataRowCollection rows = form.elementBrowser2._dataTable.Rows;
                    rows[0][Gap] = "150";
                    rows[1][Gap] = "wide";
                    rows[1][Allow] = false;
                    form.buttonOk.PerformClick();
                });
                File.Delete(Path.Combine(ApplicationData.FolderPath, "WallTypesGapConfiguration.xml"));

                var saved = (WallTypesXmlInformation)ApplicationData.DeserializeXml(typeof(WallTypesXmlInformation), WallJoinsManager.wallTypesXmlFileName);
                Assert.Equal(Result.Succeeded, result);
                Assert.Empty(uiApp.ActiveUIDocument.Selection.GetElementIds());
                Assert.False(idleControlsShown);
                Assert.Equal(new[] { ("Generic - 200mm", "0"), ("Thick", "30") }, shown.Rows.Cast<DataRow>().Select(r => ((string)r["Name"], (string)r[Gap])));
                Assert.Equal(typeof(bool), shown.Columns[Allow].DataType);
                Assert.Equal(new[] { ("Generic - 200mm", Math.Round(150 / 304.8, 9), true), ("Thick", 0.1, false) },
                    saved.WallTypes.OrderBy(t => t.WallTypeName).Select(t => (t.WallTypeName, Math.Round(t.GapDistance, 9), t.AllowJoins)));
            });
        }

        [Fact]
        public void ConfigurationJobsSaveTheSettingsTheUserLeavesInTheirDialogs()
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            try
            {
                Result joins = RunWithDialogs<Form>(uiApp, "commandConfiguration", form =>
                {
                    ((WallJoinsConfiguration)form.Controls.OfType<PropertyGrid>().Single().SelectedObject).ShortenOnlyJoinedEnds = false;
                    ((Button)form.AcceptButton).PerformClick();
                });
                Result decompose = RunWithDialogs<DecomposeWallsConfiguration>(uiApp, "commandDecomposeWallsConfiguration", form =>
                {
                    ((CheckBox)form.Controls["checkBoxDeleteOriginalWall"]).Checked = false;
                    form.AcceptButton.PerformClick();
                });

                Assert.Equal((Result.Succeeded, Result.Succeeded), (joins, decompose));
                Assert.False(WallJoinsConfiguration.Load().ShortenOnlyJoinedEnds);
                Assert.Equal((false, true), (DecomposeWallsSettings.Load().DeleteOriginalWall, DecomposeWallsSettings.Load().UseLinkedWallTypes));
            }
            finally
            {
                File.Delete(Path.Combine(ApplicationData.FolderPath, WallJoinsConfiguration.FileName));
                File.Delete(Path.Combine(ApplicationData.FolderPath, DecomposeWallsSettings.FileName));
            }
        }
    }
}
