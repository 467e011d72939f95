using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static class PlaneUtils
    {
        public static Plane NewPlane(XYZ normal, XYZ origin) => Plane.CreateByNormalAndOrigin(normal, origin);

        public static Plane NewPlane(XYZ basisX, XYZ basisY, XYZ origin) => Plane.CreateByOriginAndBasis(origin, basisX, basisY);

        /// <summary>
        /// The plane through the point square to the arc there: its normal is the arc's tangent at
        /// the point's projection, in the arc's direction (against it when reverseNormal is set).
        /// </summary>
        public static Plane GetPerpendicularPlaneOnArcInPoint(this Arc arc, XYZ point, bool reverseNormal = false)
        {
            XYZ tangent = arc.ComputeDerivatives(arc.Project(point).Parameter, false).BasisX.Normalize();
            return Plane.CreateByNormalAndOrigin(reverseNormal ? tangent.Negate() : tangent, point);
        }
    }
}
