using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.GridUtils
{
    /// <summary>A vertical cutting plane through a line in plan, such as a grid or a cut across a wall.</summary>
    public class GridPlane
    {
        /// <summary>The plane through the line, its point the line's middle.</summary>
        public GridPlane(Line curve, bool isWallEndPlane = false)
        {
            GridCurve = curve;
            IsWallEndPlane = isWallEndPlane;
            GridPoint = curve.Evaluate(0.5, true);
            GridsPlane = Plane.CreateByNormalAndOrigin(curve.Direction.CrossProduct(XYZ.BasisZ).Normalize(), GridPoint);
        }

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

        public XYZ GridPoint { get; set; }
        public Plane GridsPlane { get; set; }
        public Curve GridCurve { get; set; }

        /// <summary>True for a plane that only marks an end of the wall, not a cut.</summary>
        public bool IsWallEndPlane { get; set; }

        /// <summary>The element or datum the plane was taken from, if any.</summary>
        public object GridElement { get; set; }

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
