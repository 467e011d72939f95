/*
 * Merges two walls whose location curves are lines into one new wall. It builds a WallInfo for
 * each wall, asks a chain of profile joiners for a combined profile, then deletes both originals
 * in a sub-transaction and tries up to three ways of creating the replacement wall. When a wall is
 * created, the code restores parameters and hosted inserts and commits. It then copies end-join
 * permissions, sets the height or top offset, corrects the wall ends, reinserts openings and
 * merges the interlocking split settings of both old walls. The result is a one-element list, or
 * null when the join does not happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.StorageClasses;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers.PofilesJoin;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsCorrectorProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.Classes.WallInformation.WallInterlocking;
using NordeRix.SplitExtentions.Models;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers
{
    /// <summary>
    /// Join provider for straight walls, reached through the factory chain once every wall's
    /// location curve is a Line.
    /// </summary>
    public class StraightWallJoinProvider : IValueProvider<List<Wall>, List<Wall>>
    {
        /// <summary>
        /// Shared with every helper built in the constructor; sub-transactions and regeneration all
        /// go through this container.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Returns null when the two profiles cannot be combined, which makes Provide return null
        /// without touching the document.
        /// </summary>
        private IValueProvider<List<WallInfo>, IJoinedWallProfile> _profilesJoiner;
        private WallEndsCorrector _wallEndsCorrector;
        private WallInfoProvider _wallInfoProvider;
        private WallByProfileByVectorsCreator _wallByProfileByVectorsCreator;
        private InstanceOpeningsReinserter _instanceOpeningsReinserter;
        private InterlockingSplitSchemaProvider _interlockingSplitSchemaProvider;

        /// <summary>
        /// All helpers are created once here and reused across calls, so they keep using the same
        /// DocumentContainer.
        /// </summary>
        public StraightWallJoinProvider(DocumentContainer docH)
        {
            _docH = docH;

            _profilesJoiner = new ProfilesJoinChainFactory().Construct(_docH);
            _wallEndsCorrector = new WallEndsCorrector(_docH);
            _wallInfoProvider = new WallInfoProvider(_docH, true);
            _wallByProfileByVectorsCreator = new WallByProfileByVectorsCreator(_docH);
            _instanceOpeningsReinserter = new InstanceOpeningsReinserter(_docH);
            _interlockingSplitSchemaProvider = new InterlockingSplitSchemaProvider(_docH);
        }

        /// <summary>
        /// Acts only on exactly two walls; a null list or any other count returns null. After
        /// sorting, wallInfos[0] supplies the type, level, flip state, normal and parameters of the
        /// new wall.
        /// </summary>
        public List<Wall> Provide(List<Wall> walls)
        {

            // we join straight walls
            if (walls?.Count == 2)
            {
                // GET WALL_INFO of each wall
                var wallInfos = ConvertToWallInfos(walls);
                // we prefer to take bottom line from the most thick wall
                wallInfos = wallInfos.OrderByDescending(wi =>
                                     wi.WallProfile.ProfileByVectors.BP.Bottom.DistanceTo(wi.WallProfile.ProfileByVectors.BP.Top))
                                     .ToList();

                // GET the outer curves 
                var joinedWallProfile = _profilesJoiner.Provide(wallInfos);

                // IF the profile contains by all 4 lines that means
                // that wall are all far from each other
                if (joinedWallProfile != null)
                {
                    // Runs before the originals are deleted, so an opening present on both walls
                    // is restored and reinserted once rather than twice.
                    WallInfo.RemoveDuplicateInstanceOpenings(wallInfos);

                    // CREATE JOINED WALL
                    _docH.StartSubTransaction();
                    // Both deletions and every creation attempt happen inside this try, so a throw
                    // in any of them reaches the rollback in the catch.
                    try
                    {
                        // DTOs are captured while the walls still exist; ManageInterlockSettings
                        // later needs them to recognise the old ids inside the saved interlocking
                        // settings.
                        var w1CurrentDto = new ElementDto(wallInfos[0].WallElement);
                        var w2CurrentDto = new ElementDto(wallInfos[1].WallElement);
                        // Ids come from the input list rather than the sorted wallInfos, but both
                        // walls are deleted, so the order does not matter here.
                        DocumentUtils.DeleteElement(_docH.Doc, new List<ElementId>() { walls[0].Id });
                        DocumentUtils.DeleteElement(_docH.Doc, new List<ElementId>() { walls[1].Id });

                        // regeneration!
                        _docH.RegenerateDocument();
                        Wall newWall = null;

                        // Records whether the vector-based path succeeded, because only that path
                        // needs the height or top offset set afterwards.
                        bool wallCreatedByVectors = false;
                        // null if we can't attach by vectors
                        if (joinedWallProfile.ProfileByV != null)
                        {
                            newWall = _wallByProfileByVectorsCreator.Create(
                                joinedWallProfile.ProfileByV,
                                wallInfos[0].OriginalWallInfo.Type,
                                wallInfos[0].OriginalWallInfo.WallLevel,
                                wallInfos[0].OriginalWallInfo.IsFlipped,
                                wallInfos[0].WallProfile.Normal);
                            wallCreatedByVectors = newWall != null;
                        }
                        // The second attempt builds the wall from the joined GeneratingProfile
                        // with the same type, level, flip and normal.
                        if (newWall == null)
                        {
                            newWall = WallUtilities.NewWall(
                                _docH.Doc,
                                joinedWallProfile.GeneratingProfile,
                                wallInfos[0].OriginalWallInfo.Type,
                                wallInfos[0].OriginalWallInfo.WallLevel,
                                wallInfos[0].OriginalWallInfo.IsFlipped,
                                wallInfos[0].WallProfile.Normal);
                        }
                        // The last attempt re-sequences the outer and opening curves, using the
                        // first wall's straight profile for direction and settings.
                        if (newWall == null)
                        {
                            newWall = TryToReorderLinesInProfiles(joinedWallProfile, wallInfos[0].WallProfile as StraightWallProfile);
                        }

                        if (newWall != null)
                        {
                            // regeneration!
                            _docH.RegenerateDocument();

                            // Setting new wall info
                            wallInfos[0].OriginalWallInfo.RestoreParameters(newWall);

                            // RESTORE INST OPEN
                            wallInfos.ForEach(x => x.OriginalWallInfo.RestoreHostInserts(newWall));

                            // Passing false keeps the changes; the steps below then run after the
                            // sub-transaction has ended.
                            _docH.CommitSubTransaction(false);

                            // Allow wall join again
                            var locCurve = newWall.GetLocationCurveCurve();
                            // The new wall's start point is matched against both endpoints of each
                            // original, and the first match supplies the join permission at that
                            // point; if no original endpoint coincides, the end keeps its default
                            // join state.
                            var sp = CurveUtils.GetEndPoint(locCurve, 0);
                            var originalSPJoin = wallInfos.Where(x => x.OriginalWallInfo.StartPoint.IsTwoPointsEqualByDoubleComparison(sp)
                                                                   || x.OriginalWallInfo.EndPoint.IsTwoPointsEqualByDoubleComparison(sp))
                                                                  .Select(x => x.OriginalWallInfo)
                                                                  .FirstOrDefault();
                            if (originalSPJoin != null)
                            {
                                WallUtilities.AllowWallJoinAtEnd(newWall, NordeRix.ElementUtils.WallUtils.WallEndType.Start, originalSPJoin.IsJoinAllowedAtPoint(sp));
                            }
                            // The end point is handled the same way, so each end can take its
                            // permission from a different original wall.
                            var ep = CurveUtils.GetEndPoint(locCurve, 1);
                            var originalEPJoin = wallInfos.Where(x => x.OriginalWallInfo.StartPoint.IsTwoPointsEqualByDoubleComparison(ep)
                                                                   || x.OriginalWallInfo.EndPoint.IsTwoPointsEqualByDoubleComparison(ep))
                                                                  .Select(x => x.OriginalWallInfo)
                                                                  .FirstOrDefault();
                            if (originalEPJoin != null)
                            {
                                WallUtilities.AllowWallJoinAtEnd(newWall, NordeRix.ElementUtils.WallUtils.WallEndType.End, originalEPJoin.IsJoinAllowedAtPoint(ep));
                            }

                            // REGENERATE since allow join can call a regeneration
                            _docH.RegenerateDocument();
                            // A wall made from the vector profile gets its vertical extent from
                            // that profile rather than from the original wall's parameters.
                            if (wallCreatedByVectors)
                            {
                                var levelRef = wallInfos[0][BuiltInParameter.WALL_BASE_CONSTRAINT].P[newWall, true, true, false] as Level;
                                var levelTop = wallInfos[0][BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall, true, true, false] as Level;
                                // When there is no top level, or the top level is the base level,
                                // the unconnected height is set to the Bottom-to-Top distance of
                                // the joined profile; otherwise a top offset is computed against
                                // the top level along the downward Z direction.
                                if (levelTop == null || levelTop.UniqueId == levelRef.UniqueId)
                                {
                                    var wallHeight = joinedWallProfile.ProfileByV.BP.Bottom.DistanceTo(joinedWallProfile.ProfileByV.BP.Top);
                                    wallInfos[0][BuiltInParameter.WALL_USER_HEIGHT_PARAM].P[newWall, true, true, false] = wallHeight;
                                }
                                else
                                {
                                    wallInfos[0][BuiltInParameter.WALL_TOP_OFFSET].P[newWall, true, true, false] =
                                        _wallByProfileByVectorsCreator.CalculateOffset(newWall,
                                                                                       joinedWallProfile.ProfileByV,
                                                                                       levelTop,
                                                                                       XYZ.BasisZ.Negate());
                                }
                            }

                            // CORRECT WALL ENDS if another wall is there
                            _wallEndsCorrector.CorrectEndsByNearbyWalls(newWall);

                            // regeneration!
                            _docH.RegenerateDocument();

                            // INST OPEN DP ON HOST + INTERLOCKS
                            wallInfos.ForEach(x =>
                            {
                                // INST OPENING
                                _instanceOpeningsReinserter.Reinsert(x, false);
                            });
                            // Runs after the openings are reinserted and uses the DTOs captured
                            // before deletion.
                            ManageInterlockSettings(newWall, wallInfos, w1CurrentDto, w2CurrentDto);

                            return new List<Wall>() { newWall };
                        }

                        // No creation path gave a wall, so the sub-transaction is rolled back. Any
                        // exception ends the same way (once committed above, it stays so) and the
                        // method returns null.
                        _docH.CommitSubTransaction(true);
                    }
                    catch
                    {
                        // Reached on any exception, including one thrown after the commit above.
                        _docH.CommitSubTransaction(true);
                    }
                }
            }

            // Reached when the wall count is not two, the profiles could not be joined, no wall
            // was created, or an exception occurred.
            return null;
        }

        /// <summary>
        /// Split schemas of both walls can contain the similar settings 
        /// or the settings of the different walls which is deleted by this operation
        /// </summary>
        /// <param name="newWall"></param>
        /// <param name="wallInfos"></param>
        void ManageInterlockSettings(Wall newWall, List<WallInfo> wallInfos, ElementDto w1CurrentDto, ElementDto w2CurrentDto)
        {
            // Starts as an empty setting, so a record is saved on the new wall even when neither
            // old wall had interlocking settings.
            var interlockSettings = new WallAppliedInterlockSetting();
            // Identifies the new wall as the member that takes over ids formerly pointing at
            // either old wall.
            var memberDto = new ElementDto(newWall);
            // for old wall that was 'reborn' by join operation
            if (wallInfos[0].AppliedInterlockingSettings != null)
            {
                // re-set Id on new Wall for owned settings
                _interlockingSplitSchemaProvider.FixIds(wallInfos[0].AppliedInterlockingSettings, w1CurrentDto, memberDto);
                // clear settings of other wall
                wallInfos[0].AppliedInterlockingSettings.RemoveIds(w2CurrentDto);
            }
            // Applies to the second wall the same rule used for the first: its own ids move to the
            // new wall and references to the other old wall are removed.
            if (wallInfos[1].AppliedInterlockingSettings != null)
            {
                // re-set Id on new Wall for owned settings
                _interlockingSplitSchemaProvider.FixIds(wallInfos[1].AppliedInterlockingSettings, w2CurrentDto, memberDto);
                // clear settings of other wall
                wallInfos[1].AppliedInterlockingSettings.RemoveIds(w1CurrentDto);
            }


            // for new wall it can be settings of both walls
            if (wallInfos[0].AppliedInterlockingSettings != null && wallInfos[1].AppliedInterlockingSettings == null)
            {
                // When only one wall had settings, that object is saved as it is instead of a
                // copy.
                interlockSettings = wallInfos[0].AppliedInterlockingSettings;
            }
            else if (wallInfos[0].AppliedInterlockingSettings == null && wallInfos[1].AppliedInterlockingSettings != null)
            {
                interlockSettings = wallInfos[1].AppliedInterlockingSettings;
            }
            else if (wallInfos[0].AppliedInterlockingSettings != null && wallInfos[1].AppliedInterlockingSettings != null)
            {
                // When both walls had settings, they are merged into the fresh object, the first
                // wall's settings applied before the second's.
                interlockSettings.SetFrom(wallInfos[0].AppliedInterlockingSettings);
                interlockSettings.SetFrom(wallInfos[1].AppliedInterlockingSettings);
            }

            // Persists the chosen or merged settings on the new wall through the split schema.
            _interlockingSplitSchemaProvider.Provide().SaveInfo(newWall, interlockSettings);
        }

        /// <summary>
        /// Reorders the outer profile clockwise from its lowest-left point along the join
        /// direction, with a 0.0001 tolerance. If creation still fails, it rotates the opening
        /// loops one at a time to start with a non-horizontal line, and after that reorders each
        /// opening loop clockwise. Changes build up across attempts, and any exception yields null.
        /// </summary>
        private Wall TryToReorderLinesInProfiles(IJoinedWallProfile newProfile, StraightWallProfile straightWallProfile)
        {
            Wall wall = null;
            try
            {
                XYZ joinDirection = straightWallProfile.ProfileCurve.GetVectorOfCurve();
                List<Curve> curves = newProfile.Profile.ToList();
                var profileByPointsHorizontalOrder = curves.MakeCurvesGoClockwiseByLowestLeftPoint(
                    joinDirection, XYZ.BasisZ, 0.0001, false, _docH.Doc);

                // A null curve loop means the reordered curves do not close, so no creation is
                // attempted and null is returned.
                var profile = profileByPointsHorizontalOrder.CreateCurveLoop();
                if (profile != null)
                {
                    // GeneratingProfile is reset to null whenever Profile or an opening loop
                    // changes, and then read back for NewWall.
                    newProfile.GeneratingProfile = null;
                    newProfile.Profile = profileByPointsHorizontalOrder.ConvertToArray();

                    wall = WallUtilities.NewWall(
                        _docH.Doc,
                        newProfile.GeneratingProfile,
                        straightWallProfile.WallInfo.Type,
                        straightWallProfile.WallInfo.WallLevel,
                        straightWallProfile.WallInfo.IsFlipped,
                        straightWallProfile.Normal);

                    if (wall == null)
                    {
                        // Changes carry over between iterations: with three openings, the attempt
                        // at i = 2 uses openings 0, 1 and 2 all rotated.
                        for (int i = 0; i < newProfile.OpeningsProfiles.Count; i++)
                        {
                            //Generating Profile - Outer Profile
                            //We are using outer Profile to form wall
                            newProfile.GeneratingProfile = null;
                            var startingWithNotHorizontalLine = ElementOpeningsInfo.GetSequenceStartingWithNotHorizontalLine(
                                newProfile.OpeningsProfiles[i].ToList(),
                                joinDirection);
                            newProfile.OpeningsProfiles[i] = startingWithNotHorizontalLine.ConvertToArray();

                            wall = WallUtilities.NewWall(
                                _docH.Doc,
                                newProfile.GeneratingProfile,
                                straightWallProfile.WallInfo.Type,
                                straightWallProfile.WallInfo.WallLevel,
                                straightWallProfile.WallInfo.IsFlipped,
                                straightWallProfile.Normal);

                            if (wall != null)
                            {
                                break;
                            }
                        }

                        if (wall == null)
                        {
                            // This pass starts from the opening loops already rotated by the first
                            // pass, and again keeps each change for later attempts.
                            for (int i = 0; i < newProfile.OpeningsProfiles.Count; i++)
                            {
                                //Generating Profile - Outer Profile
                                //We are using outer Profile to form wall
                                newProfile.GeneratingProfile = null;
                                // The second pass orders each opening loop's own curves clockwise.
                                var profileByPointsHorizontalOrderOpen = newProfile.OpeningsProfiles[i].ToList().MakeCurvesGoClockwiseByLowestLeftPoint(
                                    joinDirection, XYZ.BasisZ, 0.0001, false, _docH.Doc);
                                newProfile.OpeningsProfiles[i] = profileByPointsHorizontalOrderOpen.ConvertToArray();

                                wall = WallUtilities.NewWall(
                                    _docH.Doc,
                                    newProfile.GeneratingProfile,
                                    straightWallProfile.WallInfo.Type,
                                    straightWallProfile.WallInfo.WallLevel,
                                    straightWallProfile.WallInfo.IsFlipped,
                                    straightWallProfile.Normal);

                                if (wall != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failure here makes Provide roll back the sub-transaction and return null.
                wall = null;
            }
            return wall;
        }

        /// <summary>
        /// Keeps the input order; Provide sorts the result afterwards.
        /// </summary>
        private List<WallInfo> ConvertToWallInfos(List<Wall> walls)
        {
            var wallInfos = new List<WallInfo>();
            walls.ForEach(wall => wallInfos.Add(ConvertToWallInfo(wall)));
            return wallInfos;
        }
        /// <summary>
        /// Getting wall info from Wall element, but beware time bonding
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        private WallInfo ConvertToWallInfo(Wall wall)
        {
            // The base info comes from the provider, and a StraightWallProfile built from the wall
            // element then replaces its WallProfile. The profile is initialised before the profile
            // openings are included.
            var wallInfo = _wallInfoProvider.Provide(wall);
            wallInfo.WallProfile = new StraightWallProfile(wallInfo.WallElement);
            (wallInfo.WallProfile as StraightWallProfile).InitProfile();
            wallInfo.IncludeProfileOpenings();
            return wallInfo;
        }
    }
}
