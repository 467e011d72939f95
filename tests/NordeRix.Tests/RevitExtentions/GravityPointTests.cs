using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Revit.Extentions.GravityPoint;
using NordeRix.Revit.Extentions.Utilities;
using Xunit;

namespace NordeRix.Tests.RevitExtentions
{
    public class GravityPointTests
    {
        /// <summary>The gravity-point job as Core runs it, inside its transaction.</summary>
        private static Result InsertGravityPoints(UIApplication uiApp, bool isInsertingOnlyOneGP)
        {
            var gravityPointManager = new GravityPointManager(uiApp, "Gravity points", isInsertingOnlyOneGP,
                LibraryUtilities.GetLibraryLocation(uiApp.ActiveUIDocument.Document.DisplayUnitSystem, installedLibraryLocation: LibraryUtilities.GetInstalledLibraryLocation(null)));
            gravityPointManager.AllowedCategories = new List<long> { (long)BuiltInCategory.OST_Walls };
            gravityPointManager.AllowedSelectionCategories = new[] { BuiltInCategory.OST_Walls };
            if (gravityPointManager.CheckIfAnyGenericFamilyIsAvailableForInsertionAsGravityPoint() && gravityPointManager.RetrieveOrPromptToGetSelectedElements())
            {
                gravityPointManager.FillAllDocumentsInformation();
                return gravityPointManager.InsertGravityPointsByMass();
            }
            return Result.Cancelled;
        }

        private static List<(double, double, double)> Points(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance))
            .Select(i => ((LocationPoint)i.Location).Point).Select(p => (Math.Round(p.X, 6), Math.Round(p.Y, 6), Math.Round(p.Z, 6))).OrderBy(p => p).ToList();

        [Fact]
        public void GravityPointsMarkEachWall()
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Gravity points"))
            {
                transaction.Start();
                Wall first = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));
                Wall second = RevitStandIn.NewWall(doc, new XYZ(20, 0, 0), new XYZ(20, 6, 0));
                uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { first.Id, second.Id });
                double middle = Math.Round(1500 / 304.8, 6);

                Assert.Equal(Result.Succeeded, InsertGravityPoints(uiApp, false));

                Assert.Equal(new[] { (5.0, 0.0, middle), (20.0, 3.0, middle) }, Points(doc));
            }
        }

        [Fact]
        public void GravityPointsAreCancelledWithoutAGenericFamilyOrAWall()
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Gravity points"))
            {
                transaction.Start();
                RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));

                // Nothing selected and the pick cancelled.
                Assert.Equal(Result.Cancelled, InsertGravityPoints(uiApp, false));
                uiApp.ActiveUIDocument.Selection.SetElementIds(new FilteredElementCollector(doc).OfClass(typeof(Wall)).ToElementIds());
                doc.Delete(new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_GenericModel).ToElementIds());

                Assert.Equal(Result.Cancelled, InsertGravityPoints(uiApp, false));
                Assert.Empty(Points(doc));
            }
        }
    }
}
