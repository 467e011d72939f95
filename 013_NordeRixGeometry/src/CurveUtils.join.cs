using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class CurveUtils
    {
        /// <summary>The point lies on the curve away from both its ends.</summary>
        public static bool IsPointOnMiddleOfCurveNotOnEnds(Curve curve, XYZ point) =>
            curve.Distance(point) < PointUtils.Tolerance && !curve.GetEndPoint(0).IsAlmostEqualTo(point, PointUtils.Tolerance)
            && !curve.GetEndPoint(1).IsAlmostEqualTo(point, PointUtils.Tolerance);
    }
}
