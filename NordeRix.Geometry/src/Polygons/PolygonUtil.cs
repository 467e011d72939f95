using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry.Polygons.PolygonCut
{
    public static class PolygonUtil
    {
        /// <summary>
        /// The profile as a clip polygon: each loop of curves is flattened onto the plane, turned by
        /// the transform that lays the plane onto XY, and taken by its rounded X and Y. The first loop
        /// is the outline and the others are holes.
        /// </summary>
        public static Polygon GetProfilePolygon(CurveArray profile, Plane profilePlane, Transform XYTransform)
        {
            var polygon = new Polygon();
            var loop = new List<Vertex>();
            XYZ loopStart = null;
            foreach (Curve curve in profile)
            {
                loopStart = loopStart ?? curve.GetEndPoint(0);
                // The end of each curve is the start of the next, so it is left out.
                foreach (XYZ point in curve.Tessellate().Take(curve.Tessellate().Count - 1))
                {
                    XYZ flat = XYTransform.OfPoint(point.GetOnPlane(profilePlane));
                    loop.Add(new Vertex(NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(flat.X), NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(flat.Y)));
                }
                if (curve.GetEndPoint(1).IsAlmostEqualTo(loopStart, PointUtils.Tolerance))
                {
                    polygon.AddContour(new VertexList { NofVertices = loop.Count, Vertex = loop.ToArray() }, polygon.NofContours > 0);
                    loop = new List<Vertex>();
                    loopStart = null;
                }
            }
            return polygon;
        }

        /// <summary>
        /// The curves moved onto the plane, after the transform when one is given. The document is
        /// the one the curves belong to.
        /// </summary>
        public static CurveArray GetEdgeArrayPoints(CurveArray curves, Plane plane, Transform transform, Document doc) =>
            curves.Select(c => (transform == null ? c : c.CreateTransformed(transform)).CurveProjectionOnPlane(plane)).ToList().GetCurveArray();
    }
}
