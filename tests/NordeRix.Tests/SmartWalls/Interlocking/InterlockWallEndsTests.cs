using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using Xunit;

namespace NordeRix.Tests.SmartWalls.Interlocking
{
    /// <summary>
    /// Walls 3 m high and 200 mm thick; the default configuration: a 1000 mm top tooth, 240 mm long,
    /// 20 mm gaps. Profiles are read in metres.
    /// </summary>
    public class InterlockWallEndsTests
    {
        private const double M = 1000 / 304.8;

        private static UIApplication NewModel(params double[][] lines)
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Model"))
            {
                transaction.Start();
                var walls = lines.Select(l => RevitStandIn.NewWall(doc, new XYZ(l[0] * M, l[1] * M, 0), new XYZ(l[2] * M, l[3] * M, 0))).ToList();
                transaction.Commit();
                uiApp.ActiveUIDocument.Selection.SetElementIds(walls.Select(w => w.Id).ToList());
            }
            return uiApp;
        }

        /// <summary>Runs the job as Core does: its own group and transaction, rolled back unless it succeeded.</summary>
        private static Result Run(UIApplication uiApp, Func<WallsInterlockSplitManager, Result> job)
        {
            var docH = new DocumentContainer(uiApp);
            var manager = new WallsInterlockSplitManager(docH);
            docH.StartTransactionGroup("Interlock");
            docH.StartTransaction("Interlock", new SplitWallsFailuresPreprocessor());
            Result result = job(manager);
            docH.CommitTransaction(result != Result.Succeeded);
            docH.CommitTransactionGroup(result != Result.Succeeded);
            return result;
        }

        private static Result Update(UIApplication uiApp, XYZ pickedPoint, InterlockUpdateType type)
        {
            Wall picked = Walls(uiApp).OrderBy(w => ((LocationCurve)w.Location).Curve.Distance(pickedPoint)).First();
            uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId>());
            uiApp.ActiveUIDocument.Selection.AddPick(picked, pickedPoint);
            return Run(uiApp, m => m.UpdateWallEnd(type));
        }

        private static List<Wall> Walls(UIApplication uiApp) =>
            new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfClass(typeof(Wall)).Cast<Wall>().ToList();

        /// <summary>The wall running along the direction (x or y).</summary>
        private static Wall Along(UIApplication uiApp, XYZ direction) =>
            Walls(uiApp).Single(w => Math.Abs(((Line)((LocationCurve)w.Location).Curve).Direction.DotProduct(direction)) > 0.99);

        /// <summary>How far the wall's profile reaches along the direction at the height, in metres.</summary>
        private static double Reach(Wall wall, XYZ direction, double heightMetres) =>
            Math.Round(BaseProfileManager.CalculateProfile(wall).Cast<Curve>().SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) })
                .Where(p => Math.Abs(p.Z - heightMetres * M) < 1e-4).Max(p => p.DotProduct(direction)) / M, 3);

        private static AppliedInterlockSetting Stored(UIApplication uiApp, Wall wall) =>
            new[] { new InterlockingSplitSchemaProvider(new DocumentContainer(uiApp)).Provide().GetInfo(wall) }
                .Select(s => s.StartAppliedConfig ?? s.EndAppliedConfig).Single();

        [Fact]
        public void AnLConnectionGetsATopToothOnTheFirstWallAndABottomToothOnTheOther()
        {
            UIApplication uiApp = NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 5, 5 });

            Assert.Equal(Result.Succeeded, Run(uiApp, m => m.AddInterlockForWallEnds()));

            Wall x = Along(uiApp, XYZ.BasisX), y = Along(uiApp, XYZ.BasisY);
            // x's top metre reaches the far face of y; below it x stops short of y by the 20 mm gap.
            Assert.Equal(new[] { 5.1, 5.1, 4.88 }, new[] { Reach(x, XYZ.BasisX, 3), Reach(x, XYZ.BasisX, 2), Reach(x, XYZ.BasisX, 0) });
            Assert.Equal(new[] { 0.1, -0.12 }, new[] { Reach(y, -XYZ.BasisY, 0), Reach(y, -XYZ.BasisY, 3) });
            AppliedInterlockSetting stored = Stored(uiApp, x);
            Assert.Equal(InterlockToothPosition.Top, stored.ToothPosition);
            Assert.Equal(1000 / 304.8, stored.AppliedConfiguration.InterlockSettings.TopToothHeight, 9);
            Assert.Equal(y.UniqueId, stored.ConnectedTo.UniqueId);
            Assert.Equal(InterlockToothPosition.Bottom, Stored(uiApp, y).ToothPosition);
        }
    
        [Fact]
        public void AnInlineConnectionGetsOppositeTeethOnTheTwoWalls()
        {
            UIApplication uiApp = NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 10, 0 });

            Assert.Equal(Result.Succeeded, Run(uiApp, m => m.AddInterlockForWallEnds()));

            var walls = Walls(uiApp).OrderBy(w => w.get_BoundingBox(null).Min.X).ToList();
            // A 240 mm tooth on top of the first wall, under it one on the second, 20 mm apart.
            Assert.Equal(new[] { 5.11, 4.87 }, new[] { Reach(walls[0], XYZ.BasisX, 3), Reach(walls[0], XYZ.BasisX, 0) });
            Assert.Equal(new[] { 5.13, 4.89 }, new[] { -Reach(walls[1], -XYZ.BasisX, 3), -Reach(walls[1], -XYZ.BasisX, 0) });
            Assert.Equal(new[] { InterlockToothPosition.Top, InterlockToothPosition.Bottom }, walls.Select(w => Stored(uiApp, w).ToothPosition).ToArray());
        }

        [Fact]
        public void ATConnectionGetsATopToothIntoANotchOfTheThroughWall()
        {
            UIApplication uiApp = NewModel(new double[] { 0, 0, 10, 0 }, new double[] { 5, 0, 5, 5 });

            Assert.Equal(Result.Succeeded, Run(uiApp, m => m.AddInterlockForWallEnds()));

            Wall x = Along(uiApp, XYZ.BasisX), y = Along(uiApp, XYZ.BasisY);
            Assert.Equal(new[] { -0.1, 0.12 }, new[] { -Reach(y, -XYZ.BasisY, 3), -Reach(y, -XYZ.BasisY, 0) });
            // The notch: 240 mm plus the gaps wide, 1000 mm plus the gap deep, from the top of x.
            var notch = BaseProfileManager.CalculateProfile(x).Cast<Curve>().Select(c => c.GetEndPoint(0))
                .Where(p => p.Z < 2.99 * M).Select(p => new[] { Math.Round(p.X / M, 3), Math.Round(p.Z / M, 3) }).Where(p => p[1] > 0).ToList();
            Assert.Equal(new[] { new[] { 4.88, 1.98 }, new[] { 5.12, 1.98 } }, notch.OrderBy(p => p[0]));
            Assert.Equal(WallConnectionType.TConnection, Stored(uiApp, y).ConnectionType);
        }

        [Fact]
        public void ChangingTheOrderSwapsWhichWallCarriesTheTopTooth()
        {
            UIApplication uiApp = NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 5, 5 });
            Run(uiApp, m => m.AddInterlockForWallEnds());

            Assert.Equal(Result.Succeeded, Update(uiApp, new XYZ(4.9 * M, 0, 1), InterlockUpdateType.ChangePosition));

            Wall x = Along(uiApp, XYZ.BasisX), y = Along(uiApp, XYZ.BasisY);
            Assert.Equal(new[] { 4.88, 5.1 }, new[] { Reach(x, XYZ.BasisX, 3), Reach(x, XYZ.BasisX, 0) });
            Assert.Equal(new[] { 0.1, -0.12 }, new[] { Reach(y, -XYZ.BasisY, 3), Reach(y, -XYZ.BasisY, 0) });
            Assert.Equal(InterlockToothPosition.Bottom, Stored(uiApp, x).ToothPosition);
        }

        [Fact]
        public void UpdatingAfterTheOtherWallMovedCarriesTheToothToItsNewFace()
        {
            UIApplication uiApp = NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 5, 5 });
            Run(uiApp, m => m.AddInterlockForWallEnds());
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Move"))
            {
                transaction.Start();
                ElementTransformUtils.MoveElement(doc, Along(uiApp, XYZ.BasisY).Id, new XYZ(0.2 * M, 0, 0));
                transaction.Commit();
            }

            Assert.Equal(Result.Succeeded, Update(uiApp, new XYZ(4.9 * M, 0, 1), InterlockUpdateType.Update));

            Wall x = Along(uiApp, XYZ.BasisX);
            Assert.Equal(5.3, Reach(x, XYZ.BasisX, 3));
            Assert.Equal(InterlockToothPosition.Top, Stored(uiApp, x).ToothPosition);
        }
    
        [Theory]
        [InlineData(new double[] { 0, 0, 5, 0 })]
        [InlineData(new double[] { 0, 0, 5, 0, 8, 3, 8, 6 })]
        public void FewerThanTwoWallsOrWallsThatDontMeetLeaveTheModelAlone(double[] coordinates)
        {
            UIApplication uiApp = NewModel(Enumerable.Range(0, coordinates.Length / 4).Select(i => coordinates.Skip(4 * i).Take(4).ToArray()).ToArray());
            // A selection of one wall leads to a prompt, which the empty pick queue cancels.
            Assert.Equal(Result.Failed, Run(uiApp, m => m.AddInterlockForWallEnds()));

            Assert.All(Walls(uiApp), w => Assert.Equal(4, BaseProfileManager.CalculateProfile(w).Size));
            Assert.All(Walls(uiApp), w => Assert.Null(new InterlockingSplitSchemaProvider(new DocumentContainer(uiApp)).Provide().GetInfo(w)));
        }

        [Fact]
        public void ACancelledPickOrAWallWithoutAnInterlockChangesNothing()
        {
            UIApplication uiApp = NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 5, 5 });
            uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId>());
            Assert.Equal(Result.Failed, Run(uiApp, m => m.UpdateWallEnd(InterlockUpdateType.Update)));

            Assert.Equal(Result.Failed, Update(uiApp, new XYZ(4.9 * M, 0, 1), InterlockUpdateType.ChangePosition));
            Assert.All(Walls(uiApp), w => Assert.Equal(4, BaseProfileManager.CalculateProfile(w).Size));
        }
    }
}
