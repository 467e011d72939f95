using Autodesk.Revit.DB;
using NordeRix.Geometry.Polygons;
using NordeRix.Geometry.Polygons.PolygonCut;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace NordeRix.Tests.Geometry
{
    public class PolygonClipTests
    {
        private static CurveArray Loop(params double[] xy)
        {
            var curves = new CurveArray();
            for (int i = 0; i < xy.Length; i += 2)
            {
                int j = (i + 2) % xy.Length;
                curves.Append(Line.CreateBound(new XYZ(xy[i], xy[i + 1], 0), new XYZ(xy[j], xy[j + 1], 0)));
            }
            return curves;
        }

        private static List<(double, double)> Corners(VertexList contour) =>
            contour.Vertex.Take(contour.NofVertices).Select(v => (v.X, v.Y)).OrderBy(p => p).ToList();

        [Fact]
        public void StripBetweenGridsClipsTheWallOutlineAndKeepsItsOpening()
        {
            // A wall outline 10 x 3 with an opening, laid flat on XY, cut by the strip between grids
            // at 4 and 6, its corners given in PolygonExtraction's order.
            CurveArray profile = Loop(0, 0, 10, 0, 10, 3, 0, 3);
            foreach (Curve curve in Loop(4.5, 1, 5.5, 1, 5.5, 2, 4.5, 2))
            {
                profile.Append(curve);
            }
            Polygon wall = PolygonUtil.GetProfilePolygon(profile, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero), Transform.Identity);
            var strip = new Polygon();
            var corners = new[] { new Vertex(4, 1000), new Vertex(4, -1000), new Vertex(6, -1000), new Vertex(6, 1000) };
            strip.AddContour(new VertexList { NofVertices = 4, Vertex = corners }, false);

            Polygon piece = strip.Clip(GpcOperation.gpcIntersection, wall);

            Assert.Equal(2, piece.NofContours);
            var contours = piece.Contour.OrderByDescending(c => Corners(c).Max()).ToList();
            Assert.Equal(new List<(double, double)> { (4, 0), (4, 3), (6, 0), (6, 3) }, Corners(contours[0]));
            Assert.Equal(new List<(double, double)> { (4.5, 1), (4.5, 2), (5.5, 1), (5.5, 2) }, Corners(contours[1]));
        }

        [Fact]
        public void StripBesideTheOutlineGivesNoContour()
        {
            var outline = new Polygon();
            outline.AddContour(new VertexList { NofVertices = 4, Vertex = new[] { new Vertex(0, 0), new Vertex(10, 0), new Vertex(10, 3), new Vertex(0, 3) } }, false);
            var strip = new Polygon();
            strip.AddContour(new VertexList { NofVertices = 4, Vertex = new[] { new Vertex(12, 1000), new Vertex(12, -1000), new Vertex(14, -1000), new Vertex(14, 1000) } }, false);

            Assert.Equal(0, strip.Clip(GpcOperation.gpcIntersection, outline).NofContours);
        }
    }
}
