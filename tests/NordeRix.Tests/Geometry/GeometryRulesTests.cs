using Autodesk.Revit.DB;
using NordeRix.Geometry;
using NordeRix.Geometry.Comparers;
using NordeRix.GeometryAnalyzer.Analyzers;
using System;
using System.Collections.Generic;
using Xunit;

namespace NordeRix.Tests.Geometry
{
    public class GeometryRulesTests
    {
        private static CurveArray Lines(params XYZ[] points)
        {
            var curves = new CurveArray();
            for (int i = 0; i < points.Length; i++)
            {
                curves.Append(Line.CreateBound(points[i], points[(i + 1) % points.Length]));
            }
            return curves;
        }

        [Fact]
        public void PlaneMeetsABoundLineOnlyWithinItUnlessExtendedAndMeetsAnArc()
        {
            Plane plane = Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(3, 0, 0));

            Assert.True(new XYZ(3, 1, 0).IsAlmostEqualTo(plane.Intersect(Line.CreateBound(new XYZ(0, 1, 0), new XYZ(5, 1, 0)))));
            Assert.Null(plane.Intersect(Line.CreateBound(new XYZ(0, 1, 0), new XYZ(2, 1, 0))));
            Assert.True(new XYZ(3, 1, 0).IsAlmostEqualTo(plane.Intersect(Line.CreateBound(new XYZ(0, 1, 0), new XYZ(2, 1, 0)), true)));
            Assert.Null(plane.Intersect(Line.CreateBound(new XYZ(3, 0, 0), new XYZ(3, 5, 0))));
            Arc arc = Arc.Create(XYZ.Zero, 5, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
            Assert.True(new XYZ(3, 4, 0).IsAlmostEqualTo(plane.Intersect(arc), 1e-6));
        }

        [Fact]
        public void PerpendicularFootExistsOnlyWithinABoundLine()
        {
            Line line = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));

            Assert.True(new XYZ(4, 0, 0).IsAlmostEqualTo(line.GetPointProjectedPerpendicular(new XYZ(4, 2, 1))));
            Assert.Null(line.GetPointProjectedPerpendicular(new XYZ(12, 2, 0)));
        }

        [Fact]
        public void PlaneOnArcFacesAlongTheArcOrAgainstIt()
        {
            Arc arc = Arc.Create(XYZ.Zero, 5, 0, Math.PI / 2, XYZ.BasisX, XYZ.BasisY);

            Plane along = arc.GetPerpendicularPlaneOnArcInPoint(new XYZ(5, 0, 0));
            Plane against = arc.GetPerpendicularPlaneOnArcInPoint(new XYZ(0, 5, 0), true);

            Assert.True(along.Normal.IsAlmostEqualTo(XYZ.BasisY) && along.Origin.IsAlmostEqualTo(new XYZ(5, 0, 0)));
            Assert.True(against.Normal.IsAlmostEqualTo(XYZ.BasisX));
        }

        [Fact]
        public void RectangleNeedsFourSquareClosedLines()
        {
            Assert.True(Lines(XYZ.Zero, new XYZ(4, 0, 0), new XYZ(4, 0, 3), new XYZ(0, 0, 3)).IsRectangular());
            Assert.False(Lines(XYZ.Zero, new XYZ(4, 0, 0), new XYZ(3, 0, 3), new XYZ(0, 0, 3)).IsRectangular());
            Assert.False(Lines(XYZ.Zero, new XYZ(4, 0, 0), new XYZ(4, 0, 3)).IsRectangular());
        }

        [Fact]
        public void JoiningSegmentsMergesRunsOfOneSideIncludingAcrossTheLoopStart()
        {
            // The bottom is split at 2 and the loop starts in the middle of it.
            CurveArray split = Lines(new XYZ(2, 0, 0), new XYZ(4, 0, 0), new XYZ(4, 0, 3), new XYZ(0, 0, 3), XYZ.Zero);
            CurveArray joined = new CurveArray();
            CurveArray lShape = Lines(XYZ.Zero, new XYZ(4, 0, 0), new XYZ(4, 0, 1), new XYZ(2, 0, 1), new XYZ(2, 0, 3), new XYZ(0, 0, 3));
            CurveArray lJoined = new CurveArray();

            Assert.True(BaseProfileManager.IsCurveArrayRectangleAndJoinSegments(ref split, ref joined));
            Assert.Equal(4, joined.Size);
            Assert.Equal(5, split.Size);
            Assert.False(BaseProfileManager.IsCurveArrayRectangleAndJoinSegments(ref lShape, ref lJoined));
            Assert.Equal(6, lJoined.Size);
        }

        [Fact]
        public void PointsSortAlongTheDirection()
        {
            var points = new List<XYZ> { new XYZ(5, 1, 0), new XYZ(-2, 0, 0), new XYZ(3, -4, 0) };

            points.Sort(new XYZ_ByDirectionComparer(XYZ.BasisX.Negate()));

            Assert.Equal(new[] { 5.0, 3, -2 }, points.ConvertAll(p => p.X));
        }
    }
}
