using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;

namespace NordeRix.Geometry
{
    public static partial class VectorUtils
    {
        public static XYZ GetVectorFromPoint(Curve curve, XYZ point, bool normalized) => curve.GetVectorFromPoint(point, normalized);
    }
}
