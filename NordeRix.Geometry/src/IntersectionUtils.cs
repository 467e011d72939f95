using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace NordeRix.Geometry
{
    public static class IntersectionUtils
    {
        /// <summary>
        /// The first point the two curves share, or null when they don't meet (or lie on one
        /// another). Every shared point is added to allPoints when it is given.
        /// </summary>
        public static XYZ GetCurvesIntersectionPoint(this Curve curve1, Curve curve2, IList<XYZ> allPoints = null)
        {
            if (curve1.Intersect(curve2, out IntersectionResultArray results) != SetComparisonResult.Overlap)
            {
                return null;
            }
            foreach (IntersectionResult result in results)
            {
                allPoints?.Add(result.XYZPoint);
            }
            return results.get_Item(0).XYZPoint;
        }

        /// <summary>
        /// The point where the plane meets the curve, or null when it doesn't. A line that lies in the
        /// plane gives null; extendCurve takes a line as unbound.
        /// </summary>
        public static XYZ Intersect(this Plane plane, Curve curve, bool extendCurve = false)
        {
            Func<double, double> side = t => (curve.Evaluate(t, true) - plane.Origin).DotProduct(plane.Normal);
            if (curve is Line line)
            {
                double along = line.Direction.DotProduct(plane.Normal);
                if (Math.Abs(along) < 1e-12)
                {
                    return null;
                }
                double parameter = (plane.Origin - line.Origin).DotProduct(plane.Normal) / along;
                return !extendCurve && line.IsBound && !line.IsInside(parameter) ? null : line.Origin + line.Direction * parameter;
            }
            // Other curves: the first change of side along the curve, refined by halving.
            const int steps = 64;
            double a = 0, sa = side(a);
            for (int i = 1; i <= steps; i++)
            {
                double b = (double)i / steps, sb = side(b);
                if (Math.Abs(sa) < PointUtils.Tolerance || Math.Abs(sb) < PointUtils.Tolerance || sa * sb < 0)
                {
                    for (int k = 0; k < 60 && sa * sb < 0; k++)
                    {
                        double m = (a + b) / 2, sm = side(m);
                        if (sa * sm <= 0)
                        {
                            b = m;
                            sb = sm;
                        }
                        else
                        {
                            a = m;
                            sa = sm;
                        }
                    }
                    return curve.Evaluate(Math.Abs(sa) <= Math.Abs(sb) ? a : b, true);
                }
                a = b;
                sa = sb;
            }
            return null;
        }

        /// <summary>The point where the curve meets the plane, or null; extendCurve takes a line as unbound.</summary>
        public static XYZ CurvePlaneIntersection(Curve curve, Plane plane, bool extendCurve = false) => plane.Intersect(curve, extendCurve);
    }
}
