/*
 * Turns a list of points on a wall into one GridPlane per point, each crossing the wall at that
 * point. Provide walks the points in order and hands each one to ConstructGridPlane, which shapes
 * the plane from the wall's profile curve. For an arc profile the plane stands perpendicular to
 * the arc at the point. For a straight profile a line is built through the point along the profile
 * normal.
 */
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using System;
using System.Collections.Generic;
using NordeRix.Common.Extensions;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.SplitExtentions.Enums;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers
{
    /// <summary>
    /// The WallInfo and its points arrive together as one tuple: Item1 is the wall and Item2 is the
    /// points.
    /// </summary>
    public class SplitGridPlanesProvider : IValueProvider<Tuple<WallInfo, List<XYZ>>, List<GridPlane>>
    {
        private DocumentContainer _docH;

        public SplitGridPlanesProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<GridPlane> Provide(Tuple<WallInfo, List<XYZ>> item)
        {
            List<GridPlane> gridPlanes = new List<GridPlane>();
            
            // Any failure is logged, ends the loop and returns the planes built so far, so the list
            // may be shorter than the point list.
            try
            {
                foreach (XYZ xyz in item.Item2)
                {
                    gridPlanes.Add(ConstructGridPlane(item.Item1, xyz));
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }

            return gridPlanes;
        }

        private GridPlane ConstructGridPlane(WallInfo wallInfo, XYZ p)
        {
            GridPlane g = null;
            
            if (wallInfo.WallProfile.ProfileCurve is Arc)
            {
                g = new GridPlane(p);
                g.GridsPlane = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(wallInfo.WallProfile.ProfileCurve as Arc, p);
                // The grid curve runs from where the plane meets the internal profile curve to
                // where it meets the external one, so it spans the curved wall's thickness at p.
                XYZ iSP = IntersectionUtils.CurvePlaneIntersection(wallInfo.WallProfile.ProfileCurveInternal,
                    g.GridsPlane, false);
                XYZ oSP = IntersectionUtils.CurvePlaneIntersection(wallInfo.WallProfile.ProfileCurveExternal, g.GridsPlane,
                    false);
                g.GridCurve = LineUtils.NewLineBound(iSP, oSP);
            }
            else if (wallInfo.WallProfile.ProfileCurve is Line)
            {
                // The line runs through p along the profile normal, twice the type width to each
                // side; for width 0.5, p at (10,0,0) and normal (0,1,0) it goes from (10,-1,0) to
                // (10,1,0).
                g = new GridPlane(LineUtils.NewLineBound(
                    p + wallInfo.WallProfile.Normal.Negate() * wallInfo.OriginalWallInfo.Type.Width * 2,
                    p + wallInfo.WallProfile.Normal * wallInfo.OriginalWallInfo.Type.Width * 2));
                g.GridPoint = p;
            }

            // Every plane built here is marked as not being at a wall end.
            g.IsWallEndPlane = false;
            return g;
        }
    }
}
