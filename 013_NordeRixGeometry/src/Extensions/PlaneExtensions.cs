using Autodesk.Revit.DB;
using System;

namespace NordeRix.Geometry.Extensions
{
    public static partial class PlaneExtensions
    {
        public static bool IsOnPlane(this Plane plane, XYZ point) =>
            Math.Abs((point - plane.Origin).DotProduct(plane.Normal)) < PointUtils.Tolerance;
    }
}
