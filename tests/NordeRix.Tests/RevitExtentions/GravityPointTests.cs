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
        private static UIApplication NewModel(out Document doc, out Wall first, out Wall second)
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Model"))
            {
                transaction.Start();
                first = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));
                second = RevitStandIn.NewWall(doc, new XYZ(20, 0, 0), new XYZ(20, 6, 0));
                transaction.Commit();
            }
            return uiApp;
        }

        private static List<(double, double, double)> Points(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance))
            .Select(i => ((LocationPoint)i.Location).Point).Select(p => (Math.Round(p.X, 6), Math.Round(p.Y, 6), Math.Round(p.Z, 6))).OrderBy(p => p).ToList();

        [Fact]
        public void GravityPointsMarkEachSelectedWall()
        {
            UIApplication uiApp = NewModel(out Document doc, out Wall first, out Wall second);
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { first.Id, second.Id });
            double middle = Math.Round(1500 / 304.8, 6);

            Assert.Equal(Result.Succeeded, CoreJobsTests.Run(uiApp, "cInsertGravityPoints"));

            Assert.Equal(new[] { (5.0, 0.0, middle), (20.0, 3.0, middle) }, Points(doc));
        }

        [Fact]
        public void GravityPointsAreCancelledWithoutAWallOrAGenericFamily()
        {
            UIApplication uiApp = NewModel(out Document doc, out Wall first, out Wall second);

            // Nothing selected and the pick cancelled.
            Assert.Equal(Result.Cancelled, CoreJobsTests.Run(uiApp, "cInsertGravityPoints"));
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { first.Id });
            using (var transaction = new Transaction(doc, "No generic family"))
            {
                transaction.Start();
                doc.Delete(new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_GenericModel).ToElementIds());
                transaction.Commit();
            }

            Assert.Equal(Result.Cancelled, CoreJobsTests.Run(uiApp, "cInsertGravityPoints"));
            Assert.Empty(Points(doc));
        }
    }
}
