using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Tests.Core;
using Xunit;

namespace NordeRix.Tests.RevitExtentions
{
    [Collection("User files")]
    public class GravityPointTests
    {
        /// <summary>A wall from (0, 0) to (10, 0) m and one from (20, 0) to (20, 6) m.</summary>
        private static UIApplication NewModel(out Document doc, out Wall first, out Wall second)
        {
            UIApplication uiApp = RevitStandIn.NewModel(out List<Wall> walls, new double[] { 0, 0, 10, 0 }, new double[] { 20, 0, 20, 6 });
            doc = uiApp.ActiveUIDocument.Document;
            first = walls[0];
            second = walls[1];
            return uiApp;
        }

        private static List<(double, double, double)> Points(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance))
            .Select(i => ((LocationPoint)i.Location).Point).Select(p => (Math.Round(p.X / RevitStandIn.M, 6), Math.Round(p.Y / RevitStandIn.M, 6), Math.Round(p.Z / RevitStandIn.M, 6))).OrderBy(p => p).ToList();

        [Fact]
        public void GravityPointsMarkEachSelectedWall()
        {
            UIApplication uiApp = NewModel(out Document doc, out Wall first, out Wall second);
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { first.Id, second.Id });

            Assert.Equal(Result.Succeeded, CoreJobsTests.Run(uiApp, "cInsertGravityPoints"));

            Assert.Equal(new[] { (5.0, 0.0, 1.5), (20.0, 3.0, 1.5) }, Points(doc));
        }

        [Fact]
        public void GravityPointsAreCancelledWithoutAWallOrAGenericFamily()
        {
            UIApplication uiApp = NewModel(out Document doc, out Wall first, out Wall second);

            // Nothing selected and the pick cancelled.
            Assert.Equal(Result.Cancelled, CoreJobsTests.Run(uiApp, "cInsertGravityPoints"));
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { first.Id });
            RevitStandIn.Build(doc, () => doc.Delete(new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_GenericModel).ToElementIds()));

            Assert.Equal(Result.Cancelled, CoreJobsTests.Run(uiApp, "cInsertGravityPoints"));
            Assert.Empty(Points(doc));
        }
    }
}
