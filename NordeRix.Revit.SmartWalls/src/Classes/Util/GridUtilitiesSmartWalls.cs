/*
 * Keeps only the grid planes whose grid line, flattened to the height of the wall's location
 * curve, both crosses that curve and runs perpendicular to it.
 */
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace NordeRix.Revit.SmartWalls.Classes.Util
{
    public static class GridUtilitiesSmartWalls
    {
        public static List<GridPlane> GetIntersectingGridPlanes(Wall wall, List<GridPlane> gridPlanes)
        {
            List<GridPlane> list = new List<GridPlane>();
			// Any exception ends the loop early, and the method returns the planes it had matched
			// by then.
			try
			{
				foreach (GridPlane plane in gridPlanes)
				{
					Curve curve = LocationUtils.GetLocationCurveCurveAsCopy(wall);
					double z = CurveUtils.GetEndPoint(curve, 0).Z;
					// Both grid endpoints get the Z of the wall curve's start point, so the
					// intersection test compares two curves lying at the same height.
					Line line = LineUtils.NewLineBound(PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(plane.GridCurve, 0), z), PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(plane.GridCurve, 1), z));
					if (IntersectionUtils.GetCurvesIntersectionPoint(curve, line, null) != null && LineUtils.IsLinesPerpendicular(line, curve))
					{
						list.Add(plane);
					}
				}
			}
			catch
			{
			}
            return list;
		}
    }
}
