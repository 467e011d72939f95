using Autodesk.Revit.DB;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.Analyzers
{
    public static class BaseProfileManager
    {
        /// <summary>The wall's outline, on the vertical plane through its location curve.</summary>
        public static CurveArray CalculateProfile(Wall wall) => GetSideFaceLoops(wall).First().GetCurveArray();

        /// <summary>
        /// Joins each run of lines that continue one another in one direction into one line, into
        /// joined, and tells whether the result is a rectangle. The profile itself stays as it is.
        /// </summary>
        public static bool IsCurveArrayRectangleAndJoinSegments(ref CurveArray profile, ref CurveArray joined)
        {
            var curves = profile.Cast<Curve>().ToList().ConnectConnectedParallelCurves();
            // The loop may start in the middle of a side.
            if (curves.Count > 1 && Continues(curves.Last(), curves[0]))
            {
                curves[0] = Line.CreateBound(curves.Last().GetEndPoint(0), curves[0].GetEndPoint(1));
                curves.RemoveAt(curves.Count - 1);
            }
            joined = curves.GetCurveArray();
            return joined.IsRectangular();
        }

        private static bool Continues(Curve curve, Curve next) =>
            curve is Line && next is Line && curve.GetEndPoint(1).AreEqual(next.GetEndPoint(0)) && curve.Direction().AreEqual(next.Direction());

        /// <summary>
        /// The loops of the wall's exterior face moved onto the vertical plane through its location
        /// curve, the outline first, then the openings.
        /// </summary>
        internal static List<List<Curve>> GetSideFaceLoops(Wall wall)
        {
            XYZ normal = wall.GetHostObjectNormal();
            Plane plane = PlaneUtils.NewPlane(normal, wall.GetLocationCurveCurve().GetEndPoint(0));
            PlanarFace face = wall.get_Geometry(new Options()).OfType<Solid>().SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Where(f => f.FaceNormal.AreEqual(normal)).OrderByDescending(f => f.Area).First();
            return face.GetEdgesAsCurveLoops().Select(l => l.Select(c => c.CurveProjectionOnPlane(plane)).ToList())
                .OrderByDescending(l => Extent(l)).ToList();
        }

        /// <summary>The diagonal of the box round the curves; an outline's is longer than that of any loop inside it.</summary>
        internal static double Extent(List<Curve> loop)
        {
            var points = loop.SelectMany(c => c.Tessellate()).ToList();
            return new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z))
                .DistanceTo(new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)));
        }
    }
}
