using Autodesk.Revit.DB;

namespace NordeRix.Geometry.Extensions
{
    public static partial class PlaneExtensions
    {
        /// <summary>The point's distance from the plane, signed by backSign behind it and by frontSign on the normal's side.</summary>
        public static double DistanceToPlaneWithRegardOfPlaneNormal(this Plane plane, XYZ point, int backSign, int frontSign)
        {
            double distance = plane.DistanceToPlaneWithRegardOfPlaneNormal(point);
            return distance >= 0 ? frontSign * distance : -backSign * distance;
        }
    }
}
