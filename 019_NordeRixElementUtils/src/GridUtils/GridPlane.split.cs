using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.GridUtils
{
    public partial class GridPlane
    {
        /// <summary>A plane at a point; its plane and curve are set by the caller.</summary>
        public GridPlane(XYZ point)
        {
            GridPoint = point;
        }

        /// <summary>The reference plane itself, its point the middle of its line.</summary>
        public GridPlane(ReferencePlane referencePlane)
        {
            GridCurve = Line.CreateBound(referencePlane.BubbleEnd, referencePlane.FreeEnd);
            GridPoint = (referencePlane.BubbleEnd + referencePlane.FreeEnd) / 2;
            GridsPlane = Plane.CreateByNormalAndOrigin(referencePlane.Normal, GridPoint);
        }

        /// <summary>
        /// A copy moved by the distance along the direction, its plane standing on the given up
        /// direction; null for a grid plane without a plane.
        /// </summary>
        public GridPlane OffsetPlane(XYZ moveDirection, XYZ upDirection, double distance)
        {
            if (GridsPlane == null)
            {
                return null;
            }
            XYZ move = moveDirection.Normalize() * distance;
            XYZ along = GridsPlane.Normal.CrossProduct(XYZ.BasisZ);
            XYZ normal = along.IsZeroLength() ? GridsPlane.Normal : along.Normalize().CrossProduct(upDirection).Normalize();
            return new GridPlane(GridPoint + move)
            {
                GridsPlane = Plane.CreateByNormalAndOrigin(normal, GridsPlane.Origin + move),
                GridCurve = GridCurve?.CreateTransformed(Transform.CreateTranslation(move)),
                IsWallEndPlane = IsWallEndPlane
            };
        }

        /// <summary>A copy whose plane has the given normal, through the same origin.</summary>
        public GridPlane ChangePlaneNormal(XYZ normal) =>
            new GridPlane(GridPoint)
            {
                GridsPlane = Plane.CreateByNormalAndOrigin(normal, GridsPlane.Origin),
                GridCurve = GridCurve,
                IsWallEndPlane = IsWallEndPlane
            };
    }
}
