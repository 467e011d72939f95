using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.Revit.Extentions.Common.Controls;
using NordeRix.Revit.UnitUtilities;
using NordeRix.Revit.UValue.Forms;
using NordeRix.Utilities;
using NordeRix.Utilities.AppDomainUtils;
using Xunit;

namespace NordeRix.Tests.RevitExtentions
{
    /// <summary>The gap-by-type browser as Core.GapConfig drives it, with its fill and read callbacks.</summary>
    [Collection("User files")]
    public class GapByTypeFormTests
    {
        private const string Allow = "Allow Joins", Gap = "Gap Distance";

        [Fact]
        public void TheFormListsEachWallTypeAndItsReadCallbackStoresTheEditedGaps()
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Types"))
            {
                transaction.Start();
                ((WallType)new FilteredElementCollector(doc).OfClass(typeof(WallType)).First()).Duplicate("Thick");
                transaction.Commit();
            }
            var frm = new SelectCategoryInhWall(uiApp);
            frm.GetAllCategories();
            List<ElementInfoCS> all = frm.Elements.Select(e => new ElementInfoCS(e)).ToList();
            var gaps = new WallTypesXmlInformation();
            gaps.AddUpdateType(frm.Elements.Last()).GapDistance = 0.1;
            string file = "GapByTypeFormTests.xml";
            ElementBrowser.SaveSelectedParameters(new List<ParameterInfo> { new ParameterInfo(Allow, StorageType.String, "a"), new ParameterInfo(Gap, StorageType.String, "g") }, file);

            EventHandler fill = (sender, e) =>
            {
                var table = (DataTable)sender;
                table.Columns.Add("GapInfo", typeof(WallTypeGapInformation));
                foreach (DataRow row in table.Rows)
                {
                    WallTypeGapInformation type = gaps.AddUpdateType(((ElementInfoCS)row["AGAElementHid"]).Element);
                    row["GapInfo"] = type;
                    row[Allow] = type.AllowJoins;
                    row[Gap] = MyUnit.ConvertLengthFromApiToVisibleStringValue(type.GapDistance, doc, true);
                }
            };
            EventHandler read = (sender, e) =>
            {
                foreach (DataRow row in ((DataTable)sender).Rows)
                {
                    var type = (WallTypeGapInformation)row["GapInfo"];
                    type.AllowJoins = (bool)row[Allow];
                    try
                    {
                        type.GapDistance = MyUnit.ConvertToApiFromVisibleStringValue(DtUtilities.GetRowValue<string>(row, Gap), doc, SpecTypeId.Length);
                    }
                    catch
                    {
                    }
                }
            };
            var form = new ExportDataForm(uiApp);
            DataTable shown = null;
            form.Shown += (sender, e) =>
            {
                shown = form.elementBrowser2._dataTable.Copy();
                DataRowCollection rows = form.elementBrowser2._dataTable.Rows;
                rows[0][Gap] = "150";
                rows[1][Gap] = "wide";
                rows[1][Allow] = false;
                form.buttonOk.PerformClick();
            };
            try
            {
                DialogResult result = form.ShowDialog(uiApp, DocumentUtils.GetAllDocuments(doc), all, new HashSet<ElementInfoCS>(all), 0, read, fill);

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(new[] { "Generic - 200mm", "Thick" }, shown.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
                Assert.Equal(new object[] { "0", "30" }, shown.Rows.Cast<DataRow>().Select(r => r[Gap]));
                Assert.Equal(typeof(bool), shown.Columns[Allow].DataType);
                Assert.Equal(150 / 304.8, gaps.AddUpdateType(frm.Elements.First()).GapDistance, 9);
                Assert.Equal((0.1, false), (gaps.AddUpdateType(frm.Elements.Last()).GapDistance, gaps.AddUpdateType(frm.Elements.Last()).AllowJoins));
            }
            finally
            {
                System.IO.File.Delete(System.IO.Path.Combine(ApplicationData.FolderPath, file));
            }
        }
    }
}
