/*
 * Splits a wall into horizontal bands between grid planes and describes each band as a
 * WallSplitInfo. Provide first adds the wall's profile openings as inner loops of its profile,
 * then picks the arc or straight path by the profile curve type. Both paths surround the given
 * planes with two horizontal planes just below and above the wall's bounding box and emit one
 * PreSplitInfo per band, which ConvertPreSptiltsToWallSplitInfo then turns into results. Straight
 * walls are cut profile by profile when every plane cuts, and otherwise by polygons between
 * planes. Exceptions are logged and the list built so far is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Common.Mapping;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.ElementExtentions;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Repository.CleanUp;
using NordeRix.Repository.Data.Report;
using NordeRix.Repository.Data.Factory.Interfaces;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.SplitBusinessLogic;
using NordeRix.Utilities;
using NordeRix.Utilities.Extensions;
using NordeRix.GeometryAnalyzer.ValueObjects;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.WallSplitInfoProvider.Providers
{
    public class HorizontalWallSplitInfoProvider
    {
        DocumentContainer _docH;
        public HorizontalWallSplitInfoProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<WallSplitInfo> Provide(WallInfo wallInfo, List<GridPlane> gridPlanes)
        {
            List<WallSplitInfo> wallSplitInfos = new List<WallSplitInfo>();
            try
            {
                List<PreSplitInfo> preSplitInfos;

                if(!CollectionUtils.IsNullOrEmptyIList(
                    wallInfo.OriginalWallInfo.Inserts.ProfileOpenings
                    ))
                {
                    foreach(ProfileOpeningInformation profileOpeningInformation in 
                        wallInfo.OriginalWallInfo.Inserts.ProfileOpenings)
                        {
                            if(
                                profileOpeningInformation.ProfileCurves != null &&
                                profileOpeningInformation.ProfileCurves.Size > 0
                            )
                            {
                                
                                // Openings are appended to the WallInfo's own profile, so the
                                // caller's object changes and the profile cut in
                                // GetStraightWallPreSplitInfo includes them.
                                wallInfo.WallProfile.ProfileByVectors.InnerLoops.Add(
                                    CurveExtensions.ToList(profileOpeningInformation.ProfileCurves)
                                );
                            }
                        }                    
                }

                preSplitInfos = null;

                // A profile curve that is neither an Arc nor a Line leaves preSplitInfos null, so
                // an empty list is returned.
                if (wallInfo.WallProfile.ProfileCurve is Arc)
                {
                    preSplitInfos = GetArcWallPreSplitInfo(wallInfo, gridPlanes);
                }
                else if (wallInfo.WallProfile.ProfileCurve is Line)
                {
                    preSplitInfos = GetStraightWallPreSplitInfo(wallInfo, gridPlanes);
                }

                if (!CollectionUtils.IsNullOrEmptyIList(preSplitInfos))
                {
                    wallSplitInfos =
                        ConvertPreSptiltsToWallSplitInfo(wallInfo, preSplitInfos);
                }
            }
            catch (System.Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }

            return wallSplitInfos;
        }


        private List<PreSplitInfo> GetArcWallPreSplitInfo(WallInfo wallInfo, List<GridPlane> gridPlanes)
        {
            List<PreSplitInfo> preSplitInfos = new List<PreSplitInfo>();

            try
            {
                // Copies the list so the inserted region planes do not change the caller's list;
                // the GridPlane objects themselves are shared.
                List<GridPlane> gridPlaneVerticalAll = gridPlanes.Select(x => x).ToList();

                BoundingBoxXYZ bbBase = BoundingBoxUtils.GetBoundingBox(wallInfo.WallElement, null);
                // The bottom and top region planes sit 0.002 below and above the wall's bounding
                // box, with normals along Z.
                XYZ wallMinZ = bbBase.Min + XYZ.BasisZ.Negate() * 0.002;
                XYZ wallMaxZ = bbBase.Max + XYZ.BasisZ * 0.002;

                // Create "region planes"
                gridPlaneVerticalAll.Insert(0, new GridPlane(wallMinZ) { GridsPlane = wallMinZ.NewPlane(XYZ.BasisZ) });
                gridPlaneVerticalAll.Add(new GridPlane(wallMaxZ) { GridsPlane = wallMaxZ.NewPlane(XYZ.BasisZ) });

                // Split part
                // -------------------------------------------

                int startNextIndex = 0;
                // Band i runs from the last accepted lower plane to plane i + 1, so n grid planes
                // give n + 1 bands. Example: planes at heights 3 and 6 give bands from below the
                // wall to 3, from 3 to 6, and from 6 to above the wall.
                for (int i = 0; i < gridPlaneVerticalAll.Count - 1; i++)
                {
                    try
                    {
                        Curve currentProfileCurve = wallInfo.WallProfile.ProfileCurve.Clone();
                        GridPlane gp0 = gridPlaneVerticalAll[startNextIndex];
                        GridPlane gp1 = gridPlaneVerticalAll[i + 1];

                        PreSplitInfo preSplitInfo = new PreSplitInfo();
                        preSplitInfo.Gp0 = gp0;
                        preSplitInfo.Gp1 = gp1;

                        // The first band keeps a copy of the original location curve; every later
                        // band projects that curve onto its lower plane.
                        if (i == 0)
                        {
                            preSplitInfo.ArcWallNewLocation = currentProfileCurve.Clone();
                        }
                        else
                        {
                            preSplitInfo.ArcWallNewLocation = gp0.GridsPlane.Project(currentProfileCurve);
                        }

                        // When the projection is null the band is dropped and startNextIndex stays
                        // put, so the next band starts from the same lower plane and covers both.
                        if (preSplitInfo.ArcWallNewLocation != null)
                        {
                            preSplitInfos.Add(preSplitInfo);

                            startNextIndex = i + 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        FileLogigng.WriteLine("GetArcWallPreSplitInfo extraction unexpected error", ex);
                    }
                }


            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("GetArcWallPreSplitInfo extraction unexpected error", ex);
            }

            return preSplitInfos;
        }

        private List<PreSplitInfo> GetStraightWallPreSplitInfo(WallInfo wallInfo, List<GridPlane> gridPlanes)
        {
            List<PreSplitInfo> preSplitInfos = new List<PreSplitInfo>();

            try
            {
                // Copies the list as in the arc path; region planes are added to the copy only.
                List<GridPlane> gridPlaneHorizontalAll = gridPlanes.Select(x => x).ToList();

                BoundingBoxXYZ bbBase = BoundingBoxUtils.GetBoundingBox(wallInfo.WallElement, null);
                XYZ wallMinZ = bbBase.Min + XYZ.BasisZ.Negate() * 0.002;
                XYZ wallMaxZ = bbBase.Max + XYZ.BasisZ * 0.002;

                // Create "region planes"
                gridPlaneHorizontalAll.Insert(0, new GridPlane(wallMinZ) { GridsPlane = wallMinZ.NewPlane(XYZ.BasisZ) });
                gridPlaneHorizontalAll.Add(new GridPlane(wallMaxZ) { GridsPlane = wallMaxZ.NewPlane(XYZ.BasisZ) });

                // Split part
                // -------------------------------------------

                List<ProfileByVectors> splitProfiles = new List<ProfileByVectors>();

                ProfileByVectors curProfile = wallInfo.WallProfile.ProfileByVectors;
                // Each plane cuts the remaining part: the first piece is kept and the second
                // carries on, and after the last plane the second piece is kept too. Only the
                // planes passed in do the cutting here, not the region planes.
                for (int i = 0; i < gridPlanes.Count; i++)
                {
                    List<ProfileByVectors> pp = curProfile.SplitProfileByPlane(
                            gridPlanes[i].GridsPlane, _docH);

                    if (!CollectionUtils.IsNullOrEmptyIList(pp))
                    {
                        splitProfiles.Add(pp[0]);
                        curProfile = pp[1];
                        if (i == gridPlanes.Count - 1)
                            splitProfiles.Add(pp[1]);
                    }
                }

                // The count equals planes + 1 only when every plane produced pieces. With no grid
                // planes the list is empty and the polygon path below is used. Example: two planes
                // that both cut give three profiles, matched to the region-plane bands 0–1, 1–2
                // and 2–3.
                if (!CollectionUtils.IsNullOrEmptyIList(splitProfiles) && splitProfiles.Count == gridPlanes.Count + 1)
                {
                    // в случае, если присутствуют зазоры между разделенными элементами, корректируем последнее сечение
                    if (!DoubleExtensionMethods.IsDoubleEqual(wallInfo.SplitGapHorizontal, 0))
                    {
                        splitProfiles = CorrectLastProfileByGapDistance(splitProfiles, wallInfo, gridPlanes);
                    }

                    for (int i = 0; i < splitProfiles.Count; i++)
                    {
                        GridPlane gp0 = gridPlaneHorizontalAll[i];
                        GridPlane gp1 = gridPlaneHorizontalAll[i + 1];

                        PreSplitInfo preSplitInfo = new PreSplitInfo();
                        preSplitInfo.ProfileByV = splitProfiles[i];
                        preSplitInfo.Gp0 = gp0;
                        preSplitInfo.Gp1 = gp1;
                        // These GridPlane objects are shared with the caller's list and with
                        // neighbouring bands, so the flag changes on them as well.
                        preSplitInfo.Gp0.IsWallEndPlane = false;
                        preSplitInfo.Gp1.IsWallEndPlane = false;

                        preSplitInfo.PolygonBetweenGrids =
                            PolygonRevit.GetPolygonBetweenHorizontalGridPlanes(
                                wallInfo.WallProfile as StraightWallProfile,
                                gp0,
                                gp1);

                        preSplitInfo.StraightWallProfile = wallInfo.WallProfile as StraightWallProfile;

                        preSplitInfos.Add(preSplitInfo);
                    }
                }
                else
                {
                    int startNextIndex = 0;
                    // Here each band is accepted only when its polygon is non-empty and
                    // CalculateNewProfile returns more than three curves. Otherwise startNextIndex
                    // stays put and the band merges into the next one.
                    for (int i = 0; i < gridPlaneHorizontalAll.Count - 1; i++)
                    {
                        GridPlane gp0 = gridPlaneHorizontalAll[startNextIndex];
                        GridPlane gp1 = gridPlaneHorizontalAll[i + 1];

                        List<XYZ> polygonBetweenGrids =
                                PolygonRevit.GetPolygonBetweenHorizontalGridPlanes(
                                wallInfo.WallProfile as StraightWallProfile,
                                gp0,
                                gp1);

                        if (!CollectionUtils.IsNullOrEmptyIList(polygonBetweenGrids))
                        {
                            PreSplitInfo preSplitInfo = new PreSplitInfo();
                            preSplitInfo.Gp0 = gp0;
                            preSplitInfo.Gp1 = gp1;
                            preSplitInfo.Gp0.IsWallEndPlane = false;
                            preSplitInfo.Gp1.IsWallEndPlane = false;
                            preSplitInfo.PolygonBetweenGrids = polygonBetweenGrids;
                            preSplitInfo.StraightWallProfile = wallInfo.WallProfile as StraightWallProfile;

                            CurveArray polygonPart = preSplitInfo.CalculateNewProfile();
                            if (polygonPart != null && polygonPart.Size > 3)
                            {
                                preSplitInfos.Add(preSplitInfo);
                                startNextIndex = i + 1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("GetStraightWallPreSplitInfo extraction unexpected error", ex);
            }

            return preSplitInfos;
        }

        private List<WallSplitInfo> ConvertPreSptiltsToWallSplitInfo(WallInfo wallInfo, List<PreSplitInfo> preSplits)
        {
            List<WallSplitInfo> wallSplitInfos = new List<WallSplitInfo>();

            try
            {
                foreach (var preSplitInfo in preSplits)
                {
                    // A band bounded on both sides by wall end planes is skipped.
                    if (preSplitInfo.Gp0.IsWallEndPlane && preSplitInfo.Gp1.IsWallEndPlane)
                    {
                        continue;

                    }

                    WallSplitInfo wallSplitInfo = new WallSplitInfo(wallInfo.OriginalWallInfo);
                    wallSplitInfo.PreSplitInfo = preSplitInfo;

                    // Arc bands carry a location curve. Straight bands get a profile computed from
                    // their polygon, with the outside profile built as a separate curve array from
                    // the same curves.
                    if (preSplitInfo.ArcWallNewLocation != null)
                    {
                        wallSplitInfo.SplitProfileCurve = preSplitInfo.ArcWallNewLocation;
                    }
                    else
                    {
                        CurveArray newArea = preSplitInfo.CalculateNewProfile();
                        wallSplitInfo.SplitProfile = newArea;
                        wallSplitInfo.SplitOutsideProfile = CurveArrayUtils.GetCurveArray(CurveArrayUtils.ToList(newArea));
                    }

                    wallSplitInfo.ProfileByV = preSplitInfo.ProfileByV;
                    wallSplitInfo.GapDistance = preSplitInfo.GapDistance;
                    wallSplitInfo.GapDistanceHorizontal = preSplitInfo.GapDistanceHorizontal;

                    // StartIsNewEnd
                    wallSplitInfo.StartIsNewEnd = !preSplitInfo.Gp0.IsWallEndPlane;

                    // EndIsNewEnd
                    wallSplitInfo.EndIsNewEnd = !preSplitInfo.Gp1.IsWallEndPlane;


                    // Each result keeps only its own two bounding planes.
                    wallSplitInfo.OriginalWallSplitGridPlanes = new List<GridPlane>
                        {
                            preSplitInfo.Gp0,
                            preSplitInfo.Gp1
                        };

                    wallSplitInfos.Add(wallSplitInfo);
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("GetStraightWallPreSplitInfo extraction unexpected error", ex);
            }

            return wallSplitInfos;
        }



        /// <summary>
        /// Replaces the last profile: it is cut by the last grid plane offset by half the split
        /// gap, and the second piece is moved down along Z by half the gap. Example: a gap of 0.1
        /// gives a half gap of 0.05. Nothing changes when the half gap does not exceed the short
        /// curve tolerance or when the cut does not give exactly two pieces.
        /// </summary>
        private List<ProfileByVectors> CorrectLastProfileByGapDistance(
            List<ProfileByVectors> splitProfiles,
            WallInfo wallInfo,
            List<GridPlane> gridPlanes)
        {
            try
            {
                double halfGap = wallInfo.SplitGapHorizontal / 2;
                if (halfGap > _docH.ShortCurveTolerance)
                {
                    ProfileByVectors pb0 = splitProfiles.Last();

                    GridPlane gp = gridPlanes.Last().OffsetPlane(XYZ.BasisZ, wallInfo.WallProfile.ProfileByVectors.PV.Top, halfGap);

                    List<ProfileByVectors> pp = pb0.SplitProfileByPlane(
                        gp.GridsPlane, _docH);

                    if (!CollectionUtils.IsNullOrEmptyIList(pp) && pp.Count == 2)
                    {
                        Transform bottomMoveTransform = Transform.CreateTranslation(
                            XYZ.BasisZ.Negate() * halfGap);

                        pp[1].ApplyTransform(bottomMoveTransform);

                        splitProfiles[splitProfiles.Count - 1] = pp[1];
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }

            // Any failure in the correction is logged, leaves the profiles uncorrected and returns
            // the same list.
            return splitProfiles;
        }
    }
}
