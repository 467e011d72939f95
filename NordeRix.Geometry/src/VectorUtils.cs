using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;

namespace NordeRix.Geometry
{
    public static class VectorUtils
    {
        /// <summary>Unit vector from the first point to the second.</summary>
        public static XYZ GetVector(XYZ from, XYZ to) => (to - from).Normalize();

        /// <summary>Unit vector from the start to the end of the curve; an unbound line gives its direction.</summary>
        public static XYZ GetVectorOfCurve(this Curve curve) =>
            curve is Line line && !line.IsBound ? line.Direction : GetVector(curve.GetEndPoint(0), curve.GetEndPoint(1));

        /// <summary>
        /// True when the vectors point the same way with the same length.
        /// </summary>
        public static bool IsVectorsEqual(XYZ vector1, XYZ vector2) => vector1.IsAlmostEqualTo(vector2);

        public static XYZ GetVectorFromPoint(Curve curve, XYZ point, bool normalized) => curve.GetVectorFromPoint(point, normalized);
    }
}
