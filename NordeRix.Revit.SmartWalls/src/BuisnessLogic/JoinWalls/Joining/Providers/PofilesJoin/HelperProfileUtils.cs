/*
 * Turns a set of seam curves into consecutive bound lines between their endpoints. The points are
 * sorted along Z, and each adjacent pair becomes one line.
 */
using System.Collections.Generic;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers.PofilesJoin
{
	public static class HelperProfileUtils 
	{
		public static List<Curve> CalculateCommonProfileCurves( List<Curve> commonCurves )
		{
			var newCommonCurves = new List<Curve>();

			var cPoints = commonCurves.GetPointsOfCurves( false, true, false, false );
			cPoints = cPoints.SortPointsInDirection( XYZ.BasisZ );
			// With fewer than two points the loop does not run and the result is an empty list.
			for ( int i = 0; i < cPoints.Count - 1; i++ )
			{
				newCommonCurves.Add( cPoints[i].NewLineBound( cPoints[i + 1] ) );
			}

			return newCommonCurves;
		}
	}
}
