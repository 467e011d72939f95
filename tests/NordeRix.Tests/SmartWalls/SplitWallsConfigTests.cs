using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.Revit.Extentions.BID.WallSplits;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using Xunit;

namespace NordeRix.Tests.SmartWalls
{
    [Collection("User files")]
    public class SplitWallsConfigTests
    {
        [Fact]
        public void WallTypeGapsRoundTripThroughTheirXmlFileByStructuralUse()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            var gaps = new WallTypesXmlInformation();
            WallTypeGapInformation info = gaps.AddUpdateType(wall);
            info.GapDistance = 0.1;
            info.GapDistanceNonStructural = 0.05;
            info.GapDistanceHorizontal = 0.02;

            UserFiles.WithWallTypeGaps(gaps, () =>
            {
                SplitWallsConfig config = SplitWallsConfig.GetConfig();
                Assert.Equal(new[] { 0.05, 0 }, new[] { config.GetWallTypeGap(wall), config.GetWallTypeGapHorizontal(wall) });
                wall.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).Set(1);
                Assert.Equal(new[] { 0.1, 0.02 }, new[] { config.GetWallTypeGap(wall), config.GetWallTypeGapHorizontal(wall) });

                wall.WallType = (WallType)wall.WallType.Duplicate("No gaps");
                Assert.Equal(0, config.GetWallTypeGap(wall));
            });
        }

        [Fact]
        public void ChangingToTheDefaultGapMovesBothPiecesAtTheGap()
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            Wall first, second;
            using (var transaction = new Transaction(doc, "Pieces"))
            {
                transaction.Start();
                first = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(4.9, 0, 0));
                second = RevitStandIn.NewWall(doc, new XYZ(5.1, 0, 0), new XYZ(10, 0, 0));
                var firstInfo = new WallSplitPersitInformation();
                firstInfo.AddSplit(WallEndType.End, new WallSplitPersitInfo { WallUID = first.UniqueId, SplittedWallAfterGapUID = second.UniqueId });
                var secondInfo = new WallSplitPersitInformation();
                secondInfo.AddSplit(WallEndType.Start, new WallSplitPersitInfo { GapDistance = 0.2, WallUID = second.UniqueId, SplittedWallAfterGapUID = first.UniqueId });
                WallSplitPersistance.SetWallSplitsInformation(first, firstInfo);
                WallSplitPersistance.SetWallSplitsInformation(second, secondInfo);
                transaction.Commit();
            }
            var gaps = new WallTypesXmlInformation();
            gaps.AddUpdateType(first).GapDistanceNonStructural = 0.6;

            UserFiles.WithWallTypeGaps(gaps, () => new SplitManager(new DocumentContainer(uiApp)).ChangeGapDistanceToDefault(new List<Wall> { second, first }));

            Assert.Equal(new[] { 4.7, 5.3 }, new[] { ((LocationCurve)first.Location).Curve.GetEndPoint(1).X, ((LocationCurve)second.Location).Curve.GetEndPoint(0).X }, new RoundedComparer());
        }

        private class RoundedComparer : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 1e-9;

            public int GetHashCode(double obj) => 0;
        }
    }
}
