using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.GridUtils
{
    public static class GridUtilities
    {
        /// <summary>The planes ordered by the distance of their points from the origin, nearest first.</summary>
        public static List<GridPlane> SortGridsByVector(List<GridPlane> gridPlanes, XYZ origin) =>
            gridPlanes.OrderBy(g => g.GridPoint.DistanceTo(origin)).ToList();
    }
}
