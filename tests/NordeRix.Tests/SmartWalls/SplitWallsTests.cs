using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers;
using NordeRix.Revit.SmartWalls.Classes;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.Enums;
using Xunit;

namespace NordeRix.Tests.SmartWalls
{
    public class SplitWallsTests
    {
        private const double M = 1000 / 304.8;

        private static UIApplication NewModel(out Wall wall, double length = 10)
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Model"))
            {
                transaction.Start();
                wall = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(length * M, 0, 0));
                Grid.Create(doc, Line.CreateBound(new XYZ(3 * M, -5, 0), new XYZ(3 * M, 5, 0)));
                Grid.Create(doc, Line.CreateBound(new XYZ(7 * M, -5, 0), new XYZ(7 * M, 5, 0)));
                transaction.Commit();
            }
            return uiApp;
        }

        /// <summary>Runs a split as Core does and gives the walls' location lines as start and end x, in metres, along the x axis.</summary>
        private static SplitResult Split(UIApplication uiApp, Wall wall, IValueProvider<WallInfo, List<XYZ>> provider, SpacingType spacingType, out List<double[]> lines)
        {
            var docH = new DocumentContainer(uiApp);
            docH.StartTransaction("Split", new SplitWallsFailuresPreprocessor());
            SplitResult result = new WallsSpliterBySpacingType(docH, provider).SplitWalls(new List<Wall> { wall }, spacingType);
            docH.CommitTransaction(result.Result != Result.Succeeded);
            lines = new FilteredElementCollector(docH.Doc).OfClass(typeof(Wall)).Cast<Wall>()
                .Select(w => ((LocationCurve)w.Location).Curve).Select(c => new[] { c.GetEndPoint(0).X / M, c.GetEndPoint(1).X / M }.OrderBy(x => x).ToArray())
                .OrderBy(l => l[0]).ToList();
            return result;
        }

        [Fact]
        public void AllGridsSplitAWallIntoThreeWallsMeetingAtTheGrids()
        {
            UIApplication uiApp = NewModel(out Wall wall);
            var docH = new DocumentContainer(uiApp);
            var provider = SplitPointsByGridsPlanesProvider.Construct(docH, SplitBy.GridElements, SplitDirection.Vertical, ElementsSourceProvider.All);

            SplitResult result = Split(uiApp, wall, provider, SpacingType.GridElements, out List<double[]> lines);

            Assert.Equal(Result.Succeeded, result.Result);
            Assert.Equal(3, lines.Count);
            Assert.Equal(new double[] { 0, 3, 3, 7, 7, 10 }, lines.SelectMany(l => l).Select(x => System.Math.Round(x, 2)));
        }
    }
}
