using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;
using NordeRix.Revit.Extentions.BID.WallSplits;
using Xunit;

namespace NordeRix.Tests.RevitExtentions
{
    public class WallJoinsTests
    {
        [Fact]
        public void WallConnectionsTellInlineLAndTConnectionsAtAnEnd()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            Wall inline = RevitStandIn.NewWall(doc, new XYZ(10, 0, 0), new XYZ(20, 0, 0));
            Wall corner = RevitStandIn.NewWall(doc, new XYZ(10, 10, 0), new XYZ(10, 0, 0));
            Wall tee = RevitStandIn.NewWall(doc, new XYZ(5, 0, 0), new XYZ(5, -10, 0));

            var atEnd = WallConnections.InvestigateWallsConnectionsOneEnd(wall, WallEndType.End);
            var atTeeStart = WallConnections.InvestigateWallsConnectionsOneEnd(tee, WallEndType.Start);

            Assert.Equal(new[] { (inline.Id, WallEndType.Start, WallConnectionType.InlineConnection, false), (corner.Id, WallEndType.End, WallConnectionType.Undefined, true) },
                atEnd.OrderBy(c => c.Wall.Id).Select(c => (c.Wall.Id, c.End, c.ConnectionType, c.IsLConnection)));
            Assert.Equal((wall.Id, WallEndType.Unknown, WallConnectionType.TConnection), atTeeStart.Select(c => (c.Wall.Id, c.End, c.ConnectionType)).Single());
            Assert.Empty(WallConnections.InvestigateWallsConnectionsOneEnd(wall, WallEndType.Start));
        }

        [Fact]
        public void WallSplitRecordsStayOnTheWall()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Assert.Null(WallSplitPersistance.GetWallSplitsInformation(wall));
            var info = new WallSplitPersitInformation();
            info.AddSplit(WallEndType.End, new WallSplitPersitInfo { GapDistance = 0.1, WallUID = wall.UniqueId, SplittedWallAfterGapUID = "next" });

            WallSplitPersistance.SetWallSplitsInformation(wall, info);

            WallSplitPersitInformation stored = WallSplitPersistance.GetWallSplitsInformation(wall);
            Assert.Null(stored.Start);
            Assert.Equal((0.1, wall.UniqueId, "next"), (stored.End.GapDistance, stored.End.WallUID, stored.End.SplittedWallAfterGapUID));
        }
    }
}
