using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.GridUtils
{
    public partial class GridPlane
    {
        /// <summary>The reference plane itself, its point the middle of its line.</summary>
        public GridPlane(ReferencePlane referencePlane)
        {
            GridCurve = Line.CreateBound(referencePlane.BubbleEnd, referencePlane.FreeEnd);
            GridPoint = (referencePlane.BubbleEnd + referencePlane.FreeEnd) / 2;
            GridsPlane = Plane.CreateByNormalAndOrigin(referencePlane.Normal, GridPoint);
        }
    }
}
