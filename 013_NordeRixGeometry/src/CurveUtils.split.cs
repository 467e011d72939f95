using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class CurveUtils
    {
        /// <summary>The curve split at the point, the tail first when swapped.</summary>
        public static List<Curve> SplitCurve(this Curve curve, XYZ point, double tolerance, bool projectPoint, bool swap)
        {
            List<Curve> pieces = curve.SplitCurve(point, tolerance, projectPoint);
            if (swap)
            {
                pieces?.Reverse();
            }
            return pieces;
        }
    }
}
