using System;
using Autodesk.Revit.DB;

namespace NordeRix.Geometry.Extensions
{
    public static partial class PlaneExtensions
    {
        /// <summary>How far the point lies in front of the plane along its normal; negative behind it.</summary>
        public static double DistanceToPlaneWithRegardOfPlaneNormal(this Plane plane, XYZ point) =>
            (point - plane.Origin).DotProduct(plane.Normal);

        public static double DistanceTo(this Plane plane, XYZ point) => Math.Abs(plane.DistanceToPlaneWithRegardOfPlaneNormal(point));

        /// <summary>The distance between two parallel planes.</summary>
        public static double DistanceTo(this Plane plane, Plane other) => plane.DistanceTo(other.Origin);

        public static Curve Project(this Plane plane, Curve curve) => curve.CurveProjectionOnPlane(plane);

        /// <summary>The level's horizontal plane at its elevation.</summary>
        public static Plane GetPlane(this Level level) => Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, level.Elevation));
    }
}
