using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.Geometry.Extensions
{
    public static partial class CurveExtensions
    {
        public static XYZ MiddlePoint(this Curve curve) => curve.Evaluate(0.5, true);

        public static List<Curve> ToList(this CurveArray curves) => curves.Cast<Curve>().ToList();

        /// <summary>The curve running along the direction: reversed when it runs against it.</summary>
        public static Curve MakeCurveGoDirection(this Curve curve, XYZ direction) =>
            curve.GetVectorOfCurve().DotProduct(direction) < 0 ? curve.CreateReversed() : curve;

        /// <summary>The end the two curves share, or null.</summary>
        public static XYZ GetConnectionPoint(this Curve curve, Curve other)
        {
            foreach (XYZ end in new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) })
            {
                if (end.AreEqual(other.GetEndPoint(0)) || end.AreEqual(other.GetEndPoint(1)))
                {
                    return end;
                }
            }
            return null;
        }

        /// <summary>The vector from the given end of the curve to its other end, of unit length when normalized.</summary>
        public static XYZ GetVectorFromPoint(this Curve curve, XYZ point, bool normalized)
        {
            XYZ other = curve.GetEndPoint(0).AreEqual(point) ? curve.GetEndPoint(1) : curve.GetEndPoint(0);
            XYZ vector = other - point;
            return normalized ? vector.Normalize() : vector;
        }

        public static IEnumerable<XYZ> GetCurvePointsAll(this Curve curve) => curve.Tessellate();

        public static List<XYZ> EndPoints(this IEnumerable<Curve> curves) => curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();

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
    }
}
