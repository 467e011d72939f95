using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.GridUtils
{
    public partial class GridPlane
    {
        /// <summary>A plane given by a point only; the caller sets GridsPlane.</summary>
        public GridPlane(XYZ point)
        {
            GridPoint = point;
        }

        /// <summary>The element or datum the plane was taken from, if any.</summary>
        public object GridElement { get; set; }
    }
}
