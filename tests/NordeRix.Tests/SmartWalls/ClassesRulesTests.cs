using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.Util;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.Classes.WallInserts;
using NordeRix.SplitExtentions.Persistance;
using Xunit;

namespace NordeRix.Tests.SmartWalls
{
    public class ClassesRulesTests
    {
        [Fact]
        public void OnlyStraightWallsWithAnOpeningInsertReportOpeningsAndGapsMustStayOutOfThem()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            Wall plain = RevitStandIn.NewWall(doc, new XYZ(0, 5, 0), new XYZ(10, 5, 0));
            Wall arc = RevitStandIn.NewWall(doc, new XYZ(0, 10, 0), new XYZ(10, 10, 0));
            ((LocationCurve)arc.Location).Curve = Arc.Create(new XYZ(0, 10, 0), new XYZ(10, 10, 0), new XYZ(5, 15, 0));
            RevitStandIn.NewDoor(wall, new XYZ(3, 0, 0));
            RevitStandIn.NewDoor(arc, new XYZ(5, 15, 0));
            var settings = new SplitByElementsSettings();

            Assert.True(WallsUtils.ExistOpenings(doc, new List<Wall> { plain, wall }, settings));
            Assert.False(WallsUtils.ExistOpenings(doc, new List<Wall> { plain, arc }, settings));
            Assert.False(WallsUtils.ExistOpenings(null, new List<Wall> { wall }, settings));
            Assert.True(HostInsertUtils.IsAnyGapAroundAnyInsertLocation(wall, new List<XYZ> { new XYZ(8, 0, 0), new XYZ(1.4, 0, 0) }, settings, 0.3));
            Assert.False(HostInsertUtils.IsAnyGapAroundAnyInsertLocation(wall, new List<XYZ> { new XYZ(1.4, 0, 0) }, settings, 0.1));
        }

        [Fact]
        public void JoinsAreReadPerEndAndDirectionFollowsTheFlip()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Autodesk.Revit.DB.WallUtils.DisallowWallJoinAtEnd(wall, 1);
            var info = new OriginalWallInformation(wall);
            XYZ direction = wall.GetStartToEndDirectionOfWall();
            wall.Flip();

            Assert.Equal(new[] { true, false, true, false }, new[]
            {
                info.IsJoinAllowedAtEnd(WallEndType.Start), info.IsJoinAllowedAtEnd(WallEndType.End),
                info.IsJoinAllowedAtPoint(XYZ.Zero), info.IsJoinAllowedAtPoint(new XYZ(5, 0, 0)),
            });
            Assert.True(direction.IsAlmostEqualTo(-XYZ.BasisX) && wall.GetStartToEndDirectionOfWall().IsAlmostEqualTo(XYZ.BasisX));
        }

        [Fact]
        public void AnEndCountsAsLConnectedByAnLOrAGapFill()
        {
            var info = new WallInfo
            {
                ConnectingWallsOnStart = new List<WallsToConnectJoin> { new WallsToConnectJoin(null, WallEndType.End, WallConnectionType.TConnection, false) },
                ConnectingWallsOnEnd = new List<WallsToConnectJoin> { new WallsToConnectJoin(null, WallEndType.Start, WallConnectionType.FillWallGap, false) },
            };

            Assert.Equal(new[] { false, true, false }, new[] { WallEndType.Start, WallEndType.End, WallEndType.Both }.Select(info.IsLConnectionOnEnd));
        }

        [Fact]
        public void ThePieceBetweenTwoGridsIsClippedOutOfTheWallProfile()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            var profile = new StraightWallProfile(wall);
            profile.InitProfile();
            var gp0 = new GridPlane(Line.CreateBound(new XYZ(2, -1, 0), new XYZ(2, 1, 0)));
            var gp1 = new GridPlane(Line.CreateBound(new XYZ(6, -1, 0), new XYZ(6, 1, 0)));
            var info = new PreSplitInfo { StraightWallProfile = profile, PolygonBetweenGrids = PolygonRevit.GetPolygonBetweenGrids(profile, gp0, gp1, 0.2, out double length) };

            List<XYZ> corners = info.CalculateNewProfile().Cast<Curve>().Select(c => c.GetEndPoint(0)).ToList();

            Assert.Equal(3.8, length, 6);
            Assert.Equal(new[] { 2.1, 5.9, 0, 3000 / 304.8 }.Select(v => System.Math.Round(v, 5)),
                new[] { corners.Min(p => p.X), corners.Max(p => p.X), corners.Min(p => p.Z), corners.Max(p => p.Z) }.Select(v => System.Math.Round(v, 5)));
        }

        [Fact]
        public void AWallProfileGivesItsProfileByVectorsBeforeItIsInitialised()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            var initialised = new StraightWallProfile(wall);
            initialised.InitProfile();

            var profile = new StraightWallProfile(wall).ProfileByVectors;

            Assert.Equal(initialised.ProfileByVectors.ContourLoop.Select(c => c.GetEndPoint(0).ToString()), profile.ContourLoop.Select(c => c.GetEndPoint(0).ToString()));
            Assert.Equal(4, profile.ContourLoop.Count);
        }
    }
}
