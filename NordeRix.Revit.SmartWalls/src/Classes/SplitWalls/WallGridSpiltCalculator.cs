/*
 * Cuts a wall at the grid planes that cross it and describes each resulting piece as a
 * WallSplitInfo. The crossing grids are sorted along the wall and bracketed by two artificial
 * planes placed 100 units beyond each wall end. Consecutive plane pairs are then tested, and a
 * piece is kept only when it is long enough and its new profile has more than three curves. Wall
 * joins are switched off while the pieces are measured and restored before the results are built.
 * Each kept piece receives its profile, gap distance, new-end flags and every original profile
 * opening whose bounding box lies wholly inside the piece's box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.Revit.Extentions.Geometry.Generator;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.Util;
using NordeRix.Utilities;
using NordeRix.Wpf.Controls;
using NordeRix.GeometryAnalyzer.Extensions;
using NordeRix.ElementUtils;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using Autodesk.Revit.DB;
using NordeRix.Revit.SmartWalls.Classes.Profile;
using NordeRix.Revit.UValue.Model.Mvc.Lcu.Controller.Base;

using NordeRix.Geometry.Extensions;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.SplitExtentions;
using NordeRix.Revit.UnitUtilities;
using Autodesk.Revit.UI;
using NordeRix.Revit.SmartWalls.Classes.Helpers;
using NordeRix.Revit.SmartWalls.Classes.Settings;

using NordeRix.Geometry.Polygons.PolygonCut;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using NordeRix.ElementUtils.VectorUtils;

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    public class WallGridSpiltCalculator
    {
        /// <summary>
        /// Returns an empty list when the wall or the grid list is null.
        /// </summary>
        public static List<WallSplitInfo> CalculateSplitInfo(Wall wall, List<GridPlane> gridPlanes, double gap)
        {
            List<WallSplitInfo> splitWallInfo = new List<WallSplitInfo>();

            if (wall != null && gridPlanes != null)
            {
                var split = SplitSettings.Open(wall.Document.DisplayUnitSystem);
                var wallOriginalInfo = new OriginalWallInformation(wall);
                var intersectGrids = GridUtilitiesSmartWalls.GetIntersectingGridPlanes(wall, gridPlanes);

                // Records the wall's original join state before anything is changed, so
                // RestoreJoins can put it back.
                WallJoinAllower wja = new WallJoinAllower(wall, wall.Document);
                // Joins are switched off only when some grid crosses the wall. RestoreJoins runs
                // in either case and re-allows only the ends that were allowed to begin with.
                if (intersectGrids.Count > 0)
                {
                    wja.DisallowJoins();
                }
                // Reference point 100 units behind the wall's start, against the location-line
                // direction, used when sorting the grids along the wall.
                XYZ wallStart = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurveAsCopy(wall), 0) + LocationUtils.GetVectorOfElementLocationLine(wall).Negate() * 100;
                intersectGrids = GridUtilities.SortGridsByVector(intersectGrids, wallStart);
                Curve curve = LocationUtils.GetLocationCurveCurveAsCopy(wall);
                XYZ vectorOfCurve = curve.GetVectorOfCurve();
                XYZ vectorOfWallStart = CurveUtils.GetEndPoint(curve, 0) + vectorOfCurve.Negate() * 100;
                XYZ vectorOfWallEnd = CurveUtils.GetEndPoint(curve, 1) + vectorOfCurve * 100;
                // The wall's orientation flattened to Z = 0. It gives the direction of the two
                // 200-unit lines below, which lie across the wall 100 units past each end.
                var orientation = wall.Orientation.GetXYZWithZ(0);
                var tempBeginningLine = LineUtils.NewLineBound(vectorOfWallStart + orientation * -100, vectorOfWallStart + orientation * 100);
                var tempEndLine = LineUtils.NewLineBound(vectorOfWallEnd + orientation * -100, vectorOfWallEnd + orientation * 100);
                var tempBeginningGridPlane = new GridPlane(tempBeginningLine, true);
                var tempEndGridPlane = new GridPlane(tempEndLine, true);
                // The artificial planes become the first and last entries, so the first and last
                // pieces are bounded like every other piece.
                intersectGrids.Insert(0, tempBeginningGridPlane);
                intersectGrids.Add(tempEndGridPlane);

                var wallGridProfile = new StraightWallProfile(wall);
                List<PreSplitInfo> availablePreSPlit = new List<PreSplitInfo>();


                // Index of the plane where the current piece begins. It moves forward only when a
                // piece is accepted, so a rejected candidate is retried from the same start to a
                // farther plane. Example: with planes [S, g1, g2, E], if S–g1 is too short, the
                // next candidate is S–g2.
                int oldStartIndex = 0;
                for (int i = 0; i < intersectGrids.Count - 1; i++)
                {
                    var start = intersectGrids[oldStartIndex];

                    var end = intersectGrids[i + 1];
                    List<XYZ> polyPoints;
                    if (!IsValidCut(wall, gap, wallOriginalInfo, wallGridProfile, start, end, split.MinWallLength, out polyPoints))
                        continue;
                    // When the end of the candidate is the last real grid, the leftover stretch up
                    // to the artificial end plane must also be valid. Otherwise this cut is
                    // skipped and the tail joins a longer piece. Example: with 4 planes, i = 1
                    // gives i + 2 = 3, the last index, so g2–E is checked as well.
                    if (i + 2 == intersectGrids.Count - 1)
                    {
                        var endNext = intersectGrids[i + 2];
                        List<XYZ> polyPointsNext;
                        if (!IsValidCut(wall, gap, wallOriginalInfo, wallGridProfile, end, endNext, split.MinWallLength, out polyPointsNext))
                            continue;
                    }

                    var preInfo = new PreSplitInfo
                    {
                        Gp0 = start,
                        Gp1 = end,
                        PolygonBetweenGrids = polyPoints,
                        StraightWallProfile = wallGridProfile,
                        GapDistance = gap
                    };
                    var profileSplit = preInfo.CalculateNewProfile();
                    if (profileSplit != null && profileSplit.Size > 3)
                    {
                        availablePreSPlit.Add(preInfo);
                        // The next piece starts at the plane where this piece ends.
                        oldStartIndex = i + 1;
                    }
                }
                wja.RestoreJoins();
                foreach (var preSett in availablePreSPlit)
                {
                    // A piece bounded by two wall end planes is the whole, uncut wall and produces
                    // no result.
                    if (preSett.Gp0.IsWallEndPlane && preSett.Gp1.IsWallEndPlane)
                        continue;
                    CurveArray profileSplit = preSett.CalculateNewProfile();
                    var wallInfo = new WallSplitInfo(wallOriginalInfo);
                    wallInfo.SplitProfile = profileSplit;
                    // Built from the curves as they stand before any opening loops are appended to
                    // profileSplit below.
                    wallInfo.SplitOutsideProfile = profileSplit.ToList().GetCurveArray();
                    wallInfo.GapDistance = preSett.GapDistance;
                    // An end counts as new when it lies on a grid cut rather than on one of the
                    // wall's own ends.
                    wallInfo.StartIsNewEnd = !preSett.Gp0.IsWallEndPlane;
                    wallInfo.EndIsNewEnd = !preSett.Gp1.IsWallEndPlane;

                    Outline beginingOutline = null;
                    try
                    {
                        // Only walls that carry profile openings need the bounding-box test.
                        if(!wallInfo.OriginalWallInfo.Inserts.ProfileOpenings.IsNullOrEmptyIList())
                        {
                            foreach (Curve profileCurve in profileSplit)
                            {
                                foreach (XYZ p in profileCurve.Tessellate())
                                {
                                    if (beginingOutline == null)
                                    {
                                        // The box is seeded with the first curve's two end points
                                        // and then grown by every tessellated point of every
                                        // curve.
                                        beginingOutline = new Outline(CurveUtils.GetEndPoint(profileCurve, 0), CurveUtils.GetEndPoint(profileCurve, 1));
                                    }
                                    beginingOutline.AddPoint(p);
                                }
                            }
                            //test if any profileInsert are within boundaries for glazing walls that have an original profile insers
                            //if so add it to the calculation.

                            foreach (var  insert in wallInfo.OriginalWallInfo.Inserts.ProfileOpenings)
                            {
                                // Turns the opening's curves into an edge array using the wall's
                                // profile plane. The opening's box is then built the same way as
                                // the piece's box.
                                CurveArray c = PolygonUtil.GetEdgeArrayPoints(insert.ProfileCurves, wallGridProfile.ProfilePlane, null, wall.Document);
                                Outline outlineInsert = null;
                                foreach (Curve insertCurve in c)
                                {
                                    foreach (XYZ p in insertCurve.Tessellate())
                                    {
                                        if (outlineInsert == null)
                                        {
                                            outlineInsert = new Outline(CurveUtils.GetEndPoint(insertCurve, 0), CurveUtils.GetEndPoint(insertCurve, 1));
                                        }
                                        outlineInsert.AddPoint(p);
                                    }

                                    
                                }

                                // An opening is appended as an inner loop only when its box lies
                                // wholly inside the piece's box, so an opening that overlaps a cut
                                // is dropped. Any exception is logged, and the piece is still
                                // added with whatever was appended so far.
                                if (beginingOutline.ContainsOtherOutline(outlineInsert))
                                {
                                    foreach (Curve insertCurve in c)
                                    {
                                        profileSplit.Append(insertCurve);
                                    }
                                }

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        FileLogigng.WriteLine("Unexpected error:", ex);
                    }


                    splitWallInfo.Add(wallInfo);
                }



            }

            return splitWallInfo;
        }

       

        /// <summary>
        /// Builds the polygon between the two planes, less the gap, and reports its length. The cut
        /// is valid when the length is at least minWallLength and strictly greater than the wall
        /// width. Example: with a minimum of 1 and a width of 1.2, a length of 1.1 fails. The
        /// polygon is returned through the out parameter even when the cut fails.
        /// </summary>
        private static bool IsValidCut(Wall wall, double gap, OriginalWallInformation originalWallInfo,
            StraightWallProfile straightWallProfile, GridPlane gp0, GridPlane gp1, double minWallLength, out List<XYZ> polygonPoints)
        {
            double length;
            polygonPoints = PolygonRevit.GetPolygonBetweenGrids(straightWallProfile, gp0, gp1, gap, out length);

            if (minWallLength.IsLessOrEqual(length) && length > wall.Width)
            {
                return true;
            }
            return false;
        }
    }
}
