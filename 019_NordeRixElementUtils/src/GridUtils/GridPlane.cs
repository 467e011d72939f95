using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.GridUtils
{
    /// <summary>A vertical cutting plane through a line in plan, such as a grid or a cut across a wall.</summary>
    public partial class GridPlane
    {
        /// <summary>The plane through the line, its point the line's middle.</summary>
        public GridPlane(Line curve, bool isWallEndPlane = false)
        {
            GridCurve = curve;
            IsWallEndPlane = isWallEndPlane;
            GridPoint = curve.Evaluate(0.5, true);
            GridsPlane = Plane.CreateByNormalAndOrigin(curve.Direction.CrossProduct(XYZ.BasisZ).Normalize(), GridPoint);
        }

        public XYZ GridPoint { get; set; }
        public Plane GridsPlane { get; set; }
        public Curve GridCurve { get; set; }

        /// <summary>True for a plane that only marks an end of the wall, not a cut.</summary>
        public bool IsWallEndPlane { get; set; }
    }
}
