using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class VectorUtils
    {
        /// <summary>
        /// True when the vectors point the same way with the same length.
        /// </summary>
        public static bool IsVectorsEqual(XYZ vector1, XYZ vector2) => vector1.IsAlmostEqualTo(vector2);
    }
}
