using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry.Extensions
{
    public static class CurveExtensions
    {
        /// <summary>Unit vector from the start to the end of the curve.</summary>
        public static XYZ Direction(this Curve curve) => curve.GetVectorOfCurve();

        public static XYZ EndPoint(this Curve curve, int index) => curve.GetEndPoint(index);

        /// <summary>
        /// The curve moved onto the plane: a line by its projected ends, any other curve moved square
        /// to the plane by the distance of its middle point (exact for curves parallel to the plane).
        /// </summary>
        public static Curve CurveProjectionOnPlane(this Curve curve, Plane plane)
        {
            if (curve is Line line && line.IsBound)
            {
                return Line.CreateBound(line.GetEndPoint(0).GetOnPlane(plane), line.GetEndPoint(1).GetOnPlane(plane));
            }
            XYZ middle = curve.Evaluate(0.5, true);
            return curve.CreateTransformed(Transform.CreateTranslation(middle.GetOnPlane(plane) - middle));
        }

        public static CurveArray GetCurveArray(this List<Curve> curves)
        {
            var array = new CurveArray();
            curves.ForEach(array.Append);
            return array;
        }

        public static CurveArray GetCurvesTransformed(this CurveArray curves, Transform transform) =>
            curves.Select(c => c.CreateTransformed(transform)).ToList().GetCurveArray();

        /// <summary>Each array transformed; null stays null.</summary>
        public static List<CurveArray> GetCurvesTransformed(this List<CurveArray> curveArrays, Transform transform) =>
            curveArrays?.Select(a => a.GetCurvesTransformed(transform)).ToList();

        /// <summary>The lowest Z the curves reach.</summary>
        public static double FindSmallestZ(this CurveArray curves) => curves.SelectMany(c => c.Tessellate()).Min(p => p.Z);

        /// <summary>The highest Z the curves reach.</summary>
        public static double FindBiggestZ(this CurveArray curves) => curves.SelectMany(c => c.Tessellate()).Max(p => p.Z);

        public static XYZ MiddlePoint(this Curve curve) => curve.Evaluate(0.5, true);

        public static List<Curve> ToList(this CurveArray curves) => curves.Cast<Curve>().ToList();

        /// <summary>The curve running along the direction: reversed when it runs against it.</summary>
        public static Curve MakeCurveGoDirection(this Curve curve, XYZ direction) =>
            curve.GetVectorOfCurve().DotProduct(direction) < 0 ? curve.CreateReversed() : curve;

        /// <summary>The end the two curves share, or null.</summary>
        public static XYZ GetConnectionPoint(this Curve curve, Curve other) => curve.GetConnectionPoint(other, PointUtils.Tolerance);

        /// <summary>The end the two curves share within the tolerance, or null.</summary>
        public static XYZ GetConnectionPoint(this Curve curve, Curve other, double tolerance) =>
            curve.GetEndPoints().FirstOrDefault(p => other.GetEndPoints().Any(q => q.IsAlmostEqualTo(p, tolerance)));

        /// <summary>The vector from the given end of the curve to its other end, of unit length when normalized.</summary>
        public static XYZ GetVectorFromPoint(this Curve curve, XYZ point, bool normalized)
        {
            XYZ other = curve.GetEndPoint(0).AreEqual(point) ? curve.GetEndPoint(1) : curve.GetEndPoint(0);
            XYZ vector = other - point;
            return normalized ? vector.Normalize() : vector;
        }

        /// <summary>The unit vector from the given end of the curve to its other end.</summary>
        public static XYZ GetVectorFromPoint(this Curve curve, XYZ point) => curve.GetVectorFromPoint(point, true);

        public static IEnumerable<XYZ> GetCurvePointsAll(this Curve curve) => curve.Tessellate();

        public static List<XYZ> EndPoints(this IEnumerable<Curve> curves) => curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();

        public static List<XYZ> EndPoints(this Curve curve) => curve.GetEndPoints();

        /// <summary>Lines that follow each other in one direction joined into one line; other curves kept.</summary>
        public static List<Curve> ConnectConnectedParallelCurves(this List<Curve> curves)
        {
            var connected = new List<Curve>();
            foreach (Curve curve in curves)
            {
                if (connected.LastOrDefault() is Line last && curve is Line line && last.GetEndPoint(1).AreEqual(line.GetEndPoint(0))
                    && last.Direction.IsAlmostEqualTo(line.Direction))
                {
                    connected[connected.Count - 1] = Line.CreateBound(last.GetEndPoint(0), line.GetEndPoint(1));
                }
                else
                {
                    connected.Add(curve);
                }
            }
            return connected;
        }

        public static List<XYZ> GetEndPoints(this Curve curve) => new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) };

        public static bool IsPerpendicularTo(this Curve curve, Curve other) => LineUtils.IsLinesPerpendicular(curve, other);

        /// <summary>The point where the two curves meet, or null.</summary>
        public static XYZ GetIntersectionPoint(this Curve curve, Curve other) => curve.GetCurvesIntersectionPoint(other);

        /// <summary>0 or 1 for the end at the point, -1 when neither end is there.</summary>
        public static int IndexOfEndPoint(this Curve curve, XYZ point, double tolerance = PointUtils.Tolerance) =>
            curve.GetEndPoint(0).IsAlmostEqualTo(point, tolerance) ? 0 : curve.GetEndPoint(1).IsAlmostEqualTo(point, tolerance) ? 1 : -1;

        /// <summary>Both ends of the curve lie on the other curve.</summary>
        public static bool IsOnCurve(this Curve curve, Curve other, double tolerance) =>
            curve.GetEndPoints().All(p => other.Distance(p) <= tolerance);

        public static bool IsOnCurves(this Curve curve, List<Curve> others, double tolerance) => others.Any(o => curve.IsOnCurve(o, tolerance));

        public static XYZ FindFurthestPoint(this XYZ point, List<XYZ> points) => points.OrderByDescending(point.DistanceTo).First();

        public static XYZ GetNearestPoint(this XYZ point, List<XYZ> points) => points.OrderBy(point.DistanceTo).First();

        public static XYZ GetMiddlePoint(this XYZ point, XYZ other) => (point + other) / 2;

        /// <summary>The same ends, in either direction.</summary>
        public static bool AreEqualInAnyDirection(this Curve curve, Curve other) =>
            curve.GetEndPoint(0).AreEqual(other.GetEndPoint(0)) && curve.GetEndPoint(1).AreEqual(other.GetEndPoint(1))
            || curve.GetEndPoint(0).AreEqual(other.GetEndPoint(1)) && curve.GetEndPoint(1).AreEqual(other.GetEndPoint(0));

        /// <summary>The curves moved onto the plane have the same ends, in either direction.</summary>
        public static bool AreEqualOnPlane(this Curve curve, Curve other, Plane plane)
        {
            var a = curve.CurveProjectionOnPlane(plane).GetEndPoints();
            var b = other.CurveProjectionOnPlane(plane).GetEndPoints();
            return a[0].AreEqual(b[0]) && a[1].AreEqual(b[1]) || a[0].AreEqual(b[1]) && a[1].AreEqual(b[0]);
        }

        /// <summary>The line with its end nearer the plane moved onto the plane.</summary>
        public static Curve ExtendCurveToPlane(this Curve curve, Plane plane)
        {
            XYZ point = plane.Intersect(curve, true);
            if (point == null)
            {
                return curve;
            }
            XYZ start = curve.GetEndPoint(0), end = curve.GetEndPoint(1);
            return start.DistanceTo(point) < end.DistanceTo(point) ? Line.CreateBound(point, end) : Line.CreateBound(start, point);
        }

        public static CurveArray ConvertToArray(this List<Curve> curves) => curves.GetCurveArray();

        public static CurveArray ToCurveArray(this List<Curve> curves) => curves.GetCurveArray();

        /// <summary>Each curve ends where the next starts, and the last where the first starts.</summary>
        public static bool IsClosedLoop(this List<Curve> curves, double tolerance) =>
            curves.Count > 0 && curves.Select((c, i) => c.GetEndPoint(1).IsAlmostEqualTo(curves[(i + 1) % curves.Count].GetEndPoint(0), tolerance)).All(b => b);

        /// <summary>
        /// Every end point meets an end of another curve, in any order; the ends that don't are added
        /// to notConnected when it is given.
        /// </summary>
        public static bool CheckIfLoopIsClosed(this List<Curve> curves, List<XYZ> notConnected = null, double tolerance = PointUtils.Tolerance)
        {
            var open = curves.SelectMany(c => c.GetEndPoints().Select(p => new { c, p }))
                .Where(e => !curves.Any(o => !ReferenceEquals(o, e.c) && o.GetEndPoints().Any(q => q.IsAlmostEqualTo(e.p, tolerance))))
                .Select(e => e.p).ToList();
            notConnected?.AddRange(open);
            return curves.Count > 0 && open.Count == 0;
        }

        /// <summary>The curves as a curve loop, or null when they don't make one.</summary>
        public static CurveLoop CreateCurveLoop(this List<Curve> curves)
        {
            try
            {
                return CurveLoop.Create(curves);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Arcs of one circle following one another as one arc from the first free end to the
        /// other, through a point they share.
        /// </summary>
        public static Curve ConnetToBiggestArc(this List<Curve> curves)
        {
            var ends = curves.SelectMany(c => c.GetEndPoints()).ToList();
            var free = ends.Where(p => ends.Count(q => q.AreEqual(p)) == 1).ToList();
            XYZ through = ends.FirstOrDefault(p => ends.Count(q => q.AreEqual(p)) > 1) ?? curves.OrderByDescending(c => c.Length).First().Evaluate(0.5, true);
            return free.Count == 2 ? Arc.Create(free[0], free[1], through) : curves.OrderByDescending(c => c.Length).First();
        }
    }
}
