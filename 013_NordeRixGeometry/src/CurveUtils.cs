using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class CurveUtils
    {
        /// <summary>Start (0) or end (1) point of a bound curve.</summary>
        public static XYZ GetEndPoint(Curve curve, int index) => curve.GetEndPoint(index);

        /// <summary>The point halfway along the curve.</summary>
        public static XYZ GetMiddlePointOfCurve(Curve curve) => curve.Evaluate(0.5, true);

        /// <summary>
        /// Four lines, each one starting where the one before ends and square to it, the last
        /// closing on the first.
        /// </summary>
        public static bool IsRectangular(this CurveArray curves)
        {
            if (curves == null || curves.Size != 4)
            {
                return false;
            }
            for (int i = 0; i < 4; i++)
            {
                Curve curve = curves.get_Item(i), next = curves.get_Item((i + 1) % 4);
                if (!(curve is Line) || !(next is Line) || !curve.GetEndPoint(1).IsAlmostEqualTo(next.GetEndPoint(0), PointUtils.Tolerance)
                    || !LineUtils.IsLinesPerpendicular(curve, next))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
