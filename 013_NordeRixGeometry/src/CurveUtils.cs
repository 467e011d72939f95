using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static class CurveUtils
    {
        /// <summary>Start (0) or end (1) point of a bound curve.</summary>
        public static XYZ GetEndPoint(Curve curve, int index) => curve.GetEndPoint(index);
    }
}
