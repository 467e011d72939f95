using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry.Extensions
{
    public static class PlaneExtensions
    {
        public static bool IsOnPlane(this Plane plane, XYZ point) =>
            Math.Abs((point - plane.Origin).DotProduct(plane.Normal)) < PointUtils.Tolerance;

        /// <summary>How far the point lies in front of the plane along its normal; negative behind it.</summary>
        public static double DistanceToPlaneWithRegardOfPlaneNormal(this Plane plane, XYZ point) =>
            (point - plane.Origin).DotProduct(plane.Normal);

        /// <summary>The point's distance from the plane, signed by backSign behind it and by frontSign on the normal's side.</summary>
        public static double DistanceToPlaneWithRegardOfPlaneNormal(this Plane plane, XYZ point, int backSign, int frontSign)
        {
            double distance = plane.DistanceToPlaneWithRegardOfPlaneNormal(point);
            return distance >= 0 ? frontSign * distance : -backSign * distance;
        }

        public static double DistanceTo(this Plane plane, XYZ point) => Math.Abs(plane.DistanceToPlaneWithRegardOfPlaneNormal(point));

        /// <summary>The distance between two parallel planes.</summary>
        public static double DistanceTo(this Plane plane, Plane other) => plane.DistanceTo(other.Origin);

        public static Curve Project(this Plane plane, Curve curve) => curve.CurveProjectionOnPlane(plane);

        public static List<Curve> Project(this Plane plane, List<Curve> curves) => curves.Select(plane.Project).ToList();

        /// <summary>The level's horizontal plane at its elevation.</summary>
        public static Plane GetPlane(this Level level) => Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, level.Elevation));

        /// <summary>Same normal and the origin of one on the other.</summary>
        public static bool ArePlanesEqual(this Plane plane, Plane other) =>
            plane.Normal.AreEqual(other.Normal) && plane.IsOnPlane(other.Origin);

        /// <summary>
        /// A width by height rectangle of the plane round its origin, as the face of a thin box that
        /// lies on the plane.
        /// </summary>
        public static Face ConvertToPlanarFace(this Plane plane, double width, double height)
        {
            XYZ x = plane.XVec * (width / 2), y = plane.YVec * (height / 2), o = plane.Origin;
            var corners = new[] { o - x - y, o + x - y, o + x + y, o - x + y };
            var loop = CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList());
            Solid box = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, plane.Normal, 1);
            return box.Faces.OfType<PlanarFace>().First(f => f.FaceNormal.AreEqual(plane.Normal.Negate()));
        }
    }
}
