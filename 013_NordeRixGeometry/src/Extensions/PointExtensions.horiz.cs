using Autodesk.Revit.DB;

namespace NordeRix.Geometry.Extensions
{
    public static partial class PointExtensions
    {
        /// <summary>
        /// The distance from the plane; unless absolute, signed by frontSign on the normal's side
        /// and by backSign behind the plane.
        /// </summary>
        public static double DistanceTo(this XYZ point, Plane plane, bool absolute, int frontSign, int backSign)
        {
            double distance = (point - plane.Origin).DotProduct(plane.Normal);
            if (absolute)
            {
                return System.Math.Abs(distance);
            }

            return distance >= 0 ? frontSign * distance : -backSign * distance;
        }
    }
}
