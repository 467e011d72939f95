/*
 * Splits a straight wall's vector profile into pieces at a set of grid planes and describes each
 * piece as a WallSplitInfo. Opening outlines are first added to the profile as inner loops. Each
 * grid plane is then doubled into two offset planes that straddle it by the split gap. The offset
 * planes are sorted from the wall start, and the profile is cut at each one in turn, always
 * continuing with the remainder beyond the cut. Slices between the two offsets of a grid are
 * dropped. The leftover after the last cut becomes the final piece. Every piece is then converted,
 * with flags marking whether each end is a new cut or an original wall end.
 */
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.LoggingUtility;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.SmartWalls.Classes.Profile;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.BusinessLogic.SplitWalls;
using NordeRix.SplitExtentions.SplitBusinessLogic;
using NordeRix.Utilities;
using Autodesk.Revit.DB;
using NordeRix.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.WallSplitInfoProvider.Providers;

public class StraightWallByProfileByVectorsSplitInfoProvider : IValueProvider<Tuple<WallInfo, List<GridPlane>>, List<WallSplitInfo>>
{
    private DocumentContainer _docH;

    public StraightWallByProfileByVectorsSplitInfoProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    public List<WallSplitInfo> Provide(Tuple<WallInfo, List<GridPlane>> item)
    {
        List<WallSplitInfo> result = new List<WallSplitInfo>();
        try
        {
            WallInfo wallInfo = item.Item1;
            List<GridPlane> gridPlanes = item.Item2;

            if (!CollectionUtils.IsNullOrEmptyIList(wallInfo.OriginalWallInfo.Inserts.ProfileOpenings))
            {
                foreach (ProfileOpeningInformation profileOpeningInformation in wallInfo.OriginalWallInfo.Inserts.ProfileOpenings)
                {
                    if (profileOpeningInformation.ProfileCurves != null && profileOpeningInformation.ProfileCurves.Size > 0)
                    {
                        // Each opening with profile curves becomes an inner loop of the wall
                        // profile, so the split pieces carry the openings as holes. This changes
                        // the profile held by the passed WallInfo.
                        wallInfo.WallProfile.ProfileByVectors.InnerLoops.Add(CurveExtensions.ToList(profileOpeningInformation.ProfileCurves));
                    }
                }
            }

            List<GridPlane> resultGridPlanes = null;
            var preSplits = GetStraightWallPreSplitInfo(wallInfo, gridPlanes, out resultGridPlanes);
            if (!CollectionUtils.IsNullOrEmptyIList(preSplits))
            {
                result = ConvertPreSplitsToWallSplitInfo(wallInfo, preSplits);
                if (!CollectionUtils.IsNullOrEmptyIList(result))
                {
                    // This replaces the two-plane list that the conversion set on each piece with
                    // the full sorted list of offset planes, so every piece ends up sharing the
                    // same list.
                    result.ForEach(x => x.OriginalWallSplitGridPlanes = resultGridPlanes);
                }
            }
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine($"Unexpected error:", ex);
        }

        return result;
    }

    private List<WallSplitInfo> ConvertPreSplitsToWallSplitInfo(WallInfo wallInfo, List<PreSplitInfo> preSplits)
    {
        List<WallSplitInfo> result = new List<WallSplitInfo>();
        try
        {
            foreach (PreSplitInfo preSplit in preSplits)
            {
                WallSplitInfo wallSplitInfo = new WallSplitInfo(
                    wallInfo.OriginalWallInfo);
                wallSplitInfo.PreSplitInfo = preSplit;
                wallSplitInfo.ProfileByV = preSplit.ProfileByV;
                wallSplitInfo.GapDistance = preSplit.GapDistance;
                wallSplitInfo.GapDistanceHorizontal = preSplit.GapDistanceHorizontal;
                // An end counts as new when its bounding plane is a cut plane rather than the
                // wall's own start or end plane. For example, the first piece has StartIsNewEnd
                // false and EndIsNewEnd true.
                wallSplitInfo.StartIsNewEnd = !preSplit.Gp0.IsWallEndPlane;
                wallSplitInfo.EndIsNewEnd = !preSplit.Gp1.IsWallEndPlane;
                wallSplitInfo.OriginalWallSplitGridPlanes =
                    new List<GridPlane> { preSplit.Gp0, preSplit.Gp1 };
                result.Add(wallSplitInfo);
            }
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine($"GetStraightWallPreSplitInfo extraction unexpected error", ex);
        }

        return result;
    }

    private List<PreSplitInfo> GetStraightWallPreSplitInfo(WallInfo wallInfo,
        List<GridPlane> gridPlanes, out List<GridPlane> resultGridPlanes)
    {
        resultGridPlanes = null;
        List<PreSplitInfo> result = new List<PreSplitInfo>();
        try
        {
            resultGridPlanes = gridPlanes.Select(x => x).ToList();
            // The offset list holds two planes per grid, in left-then-right order for each grid,
            // until it is sorted below.
            resultGridPlanes = OffsetPlanes(wallInfo, gridPlanes);

            // Every cut plane gets the normal of the profile's right boundary plane, so all the
            // cuts share one direction.
            resultGridPlanes = CorrectGridPlanesNormals(wallInfo, resultGridPlanes);

            // Sorting by distance from the left boundary puts the cuts in order from the wall
            // start. The loop depends on this order, because each cut is applied to the remainder
            // left by the previous one.
            resultGridPlanes = resultGridPlanes.OrderBy(gp =>
                gp.GridsPlane.DistanceTo(wallInfo.WallProfile.ProfileByVectors.BP.Left)).ToList();

            var WallStartVertex = wallInfo.WallProfile.ProfileByVectors.BP.Left.Origin;
            var WallEndVertex = wallInfo.WallProfile.ProfileByVectors.BP.Right.Origin;
            XYZ gridPlaneNormal = wallInfo.WallProfile.Normal.GetXYZWithZ(0);
            // These segments run 100 units to each side of the start and end vertices along the
            // wall normal flattened to Z zero. They serve as the grid curves of the two boundary
            // planes.
            Line leftLine =
                LineUtils.NewLineBound(WallStartVertex + gridPlaneNormal * (-100),
                    WallStartVertex + gridPlaneNormal * (100));
            Line rightLine =
                LineUtils.NewLineBound(WallEndVertex + gridPlaneNormal * (-100),
                    WallEndVertex + gridPlaneNormal * (100));
            // The boundary planes take the normal of the first sorted cut plane. An empty plane
            // list makes this index throw, and the catch then logs the error and returns the
            // result empty.
            GridPlane startGridPlane = new GridPlane(WallStartVertex)
            {
                GridsPlane = WallStartVertex.NewPlane(resultGridPlanes[0].GridsPlane.Normal),
                GridCurve = leftLine,
                IsWallEndPlane = true
            };

            GridPlane endGridPlane = new GridPlane(WallEndVertex)
            {
                GridsPlane = WallEndVertex.NewPlane(resultGridPlanes[0].GridsPlane.Normal),
                GridCurve = rightLine,
                IsWallEndPlane = true
            };
            wallInfo.StartPlane = startGridPlane.GridsPlane;
            wallInfo.EndPlane = endGridPlane.GridsPlane;
            ProfileByVectors endProfile = wallInfo.WallProfile.ProfileByVectors;
            // With one grid and SplitGap 0.2, the planes sit at -0.1 and +0.1 around the grid, at
            // indices 0 and 1. At index 0 the piece from the wall start to the first plane is
            // recorded, and the remainder is kept. At index 1 the 0.2 slice is cut off and
            // discarded. The part after the second plane is added after the loop, giving two
            // pieces separated by the gap.
            for (int i = 0; i < resultGridPlanes.Count; i++)
            {
                if (endProfile == null) break;
                // The split returns the part before the plane first and the part beyond it second.
                // The second part becomes the profile that the next cut works on.
                var splitProfiles =
                    ProfileByVectorsSplitUtils.SplitProfileByPlane(endProfile, resultGridPlanes[i].GridsPlane, _docH);
                if (!CollectionUtils.IsNullOrEmptyIList(splitProfiles))
                {
                    // The offset planes come in pairs, so odd indices close the gap slice between
                    // the two offsets of one grid. That slice is dropped and only the remainder is
                    // kept.
                    if (i != 0 && resultGridPlanes.Count % 2 == 0 && i%2!=0)
                    {
                        endProfile = splitProfiles[1];
                    }
                    else
                    {
                        if (splitProfiles[0] != null)
                        {
                            var preSplitInfo = new PreSplitInfo
                            {
                                IsGapWall = i%2!=0,
                                ProfileByV = splitProfiles[0],
                                Gp0 = i == 0 ? startGridPlane : resultGridPlanes[i - 1],
                                Gp1 = resultGridPlanes[i],
                                PolygonBetweenGrids =
                                    PolygonRevit.GetPolygonBetweenHorizontalGridPlanes(
                                        wallInfo.WallProfile as StraightWallProfile,
                                        i == 0 ? startGridPlane : resultGridPlanes[i - 1], resultGridPlanes[i])
                            };
                            preSplitInfo.StraightWallProfile = wallInfo.WallProfile as StraightWallProfile;
                            result.Add(preSplitInfo);
                        }

                        endProfile = splitProfiles[1];
                    }
                }
            }

            // Whatever lies past the last cut plane, up to the wall end plane, becomes the last
            // piece.
            if (endProfile != null)
            {
                var preSplitInfo = new PreSplitInfo();
                preSplitInfo.ProfileByV = endProfile;
                preSplitInfo.Gp0 = resultGridPlanes.Last();
                preSplitInfo.Gp1 = endGridPlane;
                preSplitInfo.PolygonBetweenGrids =
                    PolygonRevit.GetPolygonBetweenHorizontalGridPlanes(
                        wallInfo.WallProfile as StraightWallProfile,
                        preSplitInfo.Gp0, preSplitInfo.Gp1);
                preSplitInfo.StraightWallProfile = wallInfo.WallProfile as StraightWallProfile;
                result.Add(preSplitInfo);
            }
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine($"GetStraightWallPreSplitInfo extraction unexpected error", ex);
        }

        return result;
    }

    private List<GridPlane> CorrectGridPlanesNormals(WallInfo wallInfo, List<GridPlane> resultGridPlanes)
    {
        List<GridPlane> result = new List<GridPlane>();
        foreach (var gridPlane in resultGridPlanes)
        {
            result.Add(gridPlane.ChangePlaneNormal(wallInfo.WallProfile.ProfileByVectors.BP.Right.Normal));
        }

        return result;
    }

    private List<GridPlane> OffsetPlanes(WallInfo wallInfo, List<GridPlane> gridPlanes)
    {
        List<GridPlane> result = new List<GridPlane>();
        try
        {
            var topVector = wallInfo.WallProfile.ProfileByVectors.PV.Top;
            var leftVector = wallInfo.WallProfile.ProfileByVectors.PV.Left;
            var rightVector = leftVector.Negate();

            foreach (var gridPlane in gridPlanes)
            {
                // Each grid plane yields a left copy and a right copy, each moved by half the
                // split gap. The pair therefore spans the whole gap; a gap of 0.2 puts each copy
                // 0.1 from the grid. A grid where either copy comes back null is dropped entirely,
                // so the list always holds complete pairs.
                var leftGp = gridPlane.OffsetPlane(leftVector, topVector.Negate(), wallInfo.SplitGap / 2);
                var rightGp = gridPlane.OffsetPlane(rightVector, topVector, wallInfo.SplitGap / 2);
                if (leftGp != null && rightGp != null)
                {
                    result.Add(leftGp);
                    result.Add(rightGp);
                }
            }
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine("Unexpected error:", ex);
        }

        return result;
    }
}
