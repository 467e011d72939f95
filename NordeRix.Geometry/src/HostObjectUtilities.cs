using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static class HostObjectUtilities
    {
        /// <summary>The wall's exterior direction, square to its location line (at the middle of an arc).</summary>
        public static XYZ GetHostObjectNormal(this Wall wall) => wall.Orientation;
    }
}
