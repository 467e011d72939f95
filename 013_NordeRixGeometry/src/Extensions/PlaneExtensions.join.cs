using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry.Extensions
{
    public static partial class PlaneExtensions
    {
        /// <summary>Same normal and the origin of one on the other.</summary>
        public static bool ArePlanesEqual(this Plane plane, Plane other) =>
            plane.Normal.AreEqual(other.Normal) && plane.IsOnPlane(other.Origin);

        public static List<Curve> Project(this Plane plane, List<Curve> curves) => curves.Select(plane.Project).ToList();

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
