using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class VectorUtils
    {
        /// <summary>Unit vector from the first point to the second.</summary>
        public static XYZ GetVector(XYZ from, XYZ to) => (to - from).Normalize();

        /// <summary>Unit vector from the start to the end of the curve; an unbound line gives its direction.</summary>
        public static XYZ GetVectorOfCurve(this Curve curve) =>
            curve is Line line && !line.IsBound ? line.Direction : GetVector(curve.GetEndPoint(0), curve.GetEndPoint(1));
    }
}
