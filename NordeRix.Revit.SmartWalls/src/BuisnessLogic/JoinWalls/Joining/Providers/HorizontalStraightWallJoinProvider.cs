using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Utilities.Extensions;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsCorrectorProvider;
using NordeRix.Revit.SmartWalls.Classes.BuiltInParameterOrGuid;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using Element = Autodesk.Revit.DB.Element;
using WallUtils = NordeRix.ElementUtils.WallUtils;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers
{
    /// <summary>
    /// Provides a new joined walls
    /// </summary>
    public class HorizontalStraightWallJoinProvider : IValueProvider<List<Wall>, List<Wall>>
    {
        #region variables

        private DocumentContainer _docH;
        private IValueProvider<List<IWallProfile>, IJoinedWallProfile> _profilesJoiner;
        private IValueProvider<Wall, WallInfo> _wallInfoProvider;
        private WallEndsCorrector _wallEndsCorrector;
        private InstanceOpeningsReinserter _instanceOpeningsReinserter;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="HorizontalStraightWallJoinProvider"/> class.
        /// </summary>
        /// <param name="docH">The document handler.</param>
        public HorizontalStraightWallJoinProvider(DocumentContainer docH)
        {
            _docH = docH;
            _wallInfoProvider = new WallInfoProvider(_docH, true);
            _wallEndsCorrector = new WallEndsCorrector(_docH);
            _instanceOpeningsReinserter = new InstanceOpeningsReinserter(_docH);
        }

        /// <summary>
        /// Joins the specified walls into a single wall.
        /// </summary>
        /// <param name="walls">The walls.</param>
        /// <returns>
        /// List with the new wall, or null if the walls could not be joined
        /// </returns>
        public List<Wall> Provide(List<Wall> walls)
        {
            // Only a pair of walls is joined. Null, one wall or more than two walls give null.
            if (walls?.Count == 2)
            {
                //Getting Wall Informations
                List<WallInfo> wallInfos = new List<WallInfo>();
                // Wall information is read before anything is changed, so it holds the original
                // levels, offsets, inserts and join states that are restored later.
                walls.ForEach(w => wallInfos.Add(_wallInfoProvider.Provide(w)));
                //Sorting ascending by the height of the base point
                wallInfos = wallInfos.OrderBy(x => x.BaseP.Origin.DistanceTo(PointExtensions.NewPlane(XYZ.Zero, XYZ.BasisZ), false, 1, -1)).ToList();

                //aligning walls;
                _docH.StartSubTransaction();
                // Only a gap is closed. When the upper base is at or below the lower top, nothing
                // is changed.
                for (int i = 0; i < wallInfos.Count - 1; i++)
                {
                    var distance = wallInfos[i + 1].BaseP.Origin.Z - wallInfos[i].TopP.Origin.Z;
                    //only when step is needed walls should stop here
                    if (distance.IsMoreAndNotEqual(0))
                    {
                        // Close the vertical gap between the walls by lowering the upper wall's
                        // base offset by the gap, so its base meets the lower wall's top. For
                        // example, an offset of 0.5 and a gap of 0.2 give 0.3. A missing offset
                        // counts as 0.
                        var height = wallInfos[i + 1][BuiltInParameter.WALL_BASE_OFFSET].Value;
                        double heightValue = (height != null) ? (double)height : 0;
                        wallInfos[i + 1][BuiltInParameter.WALL_BASE_OFFSET].P[wallInfos[i + 1].WallElement] = heightValue - distance;
                    }
                }
                // Regenerate so the profiles built next see the moved base of the upper wall and
                // not its old position.
                _docH.RegenerateDocument();

                wallInfos.ForEach(wi =>
                {
                    // Profiles are rebuilt after the alignment, and openings are included so that
                    // hosted voids stay as holes in the joined outline.
                    wi.WallProfile = new StraightWallProfile(wi.WallElement);
                    (wi.WallProfile as StraightWallProfile).InitProfile();
                    wi.IncludeProfileOpenings();
                });
                _docH.CommitSubTransaction();


                // Joining relies on the lower wall coming first, so it works only after the sort
                // and the alignment above. A null result or an open contour leaves both walls
                // untouched.
                ProfileByVectors newProfile = ProfileByVectorsAnalyzer.JoinProfilesByCommonLines(wallInfos[0].WallProfile.ProfileByVectors, wallInfos[1].WallProfile.ProfileByVectors, _docH.ShortCurveTolerance);

                //if it's closed profile return new wall
                if ((newProfile != null) && newProfile.ContourLoop.IsClosedLoop(_docH.ShortCurveTolerance))
                {
                    //Making Bottom loops go from left to right
                    newProfile.MakeInnerLoopsGoFromBottomIfPossible();
                    //remove duplicated openings from the first hosting wall
                    WallInfo.RemoveDuplicateInstanceOpenings(wallInfos);

                    // Deleting the old walls and creating the new one share one sub-transaction.
                    // If no wall is created, it is rolled back, so the old walls stay.
                    _docH.StartSubTransaction();
                    try
                    {
                        //Deleting old walls
                        var lIds = wallInfos.Select(wi => wi.WallElement.Id).ToList();
                        // The old walls are deleted before the new one is created so that its
                        // outline does not overlap them. Their data is already held in wallInfos.
                        DocumentUtils.DeleteElement(_docH.Doc, lIds);
                        _docH.RegenerateDocument();

                        //Create Wall By ProfileByVectors, if it's not created, then create it by curres profile!
                        Wall newWall = CreateWallByProfileByV(newProfile, wallInfos[0]);

                        // First fallback: build the wall from the outer contour only, which drops
                        // the inner opening loops.
                        if (newWall == null)
                        {
                            CurveArray cLoop = newProfile.ContourLoop.ConvertToArray();
                            newWall = WallUtilities.NewWall(_docH.Doc, cLoop, wallInfos[0].OriginalWallInfo.Type, wallInfos[0].OriginalWallInfo.WallLevel, wallInfos[0].OriginalWallInfo.IsFlipped, wallInfos[0].WallProfile.Normal);

                            if (newWall == null)
                            {
                                // Last fallback: reorder the contour lines and try again. cLoop is
                                // replaced by the reordered curves.
                                newWall = TryToReorderLinesInProfiles(wallInfos, ref cLoop);
                            }
                        }


                        if (newWall != null)
                        {
                            // From here on, a wall exists, and the properties of the lower wall
                            // are copied onto it. Its base settings come from the lower wall,
                            // while the top constraint and top offset come from the upper wall.
                            // The height spans from the lower base to the upper top.
                            _docH.RegenerateDocument();
                            _docH.CommitSubTransaction(false);

                            //Copy Parameters
                            wallInfos[0].RestoreParameters(newWall);
                            //Copy top constraint
                            wallInfos[0][BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall] = wallInfos[1][BuiltInParameter.WALL_HEIGHT_TYPE].Value;
                            //Copy bottom Z
                            wallInfos[0][BuiltInParameter.WALL_BASE_OFFSET].P[newWall] = wallInfos[0][BuiltInParameter.WALL_BASE_OFFSET].Value;
                            //Copy top Z
                            wallInfos[0][BuiltInParameter.WALL_TOP_OFFSET].P[newWall] = wallInfos[1][BuiltInParameter.WALL_TOP_OFFSET].Value;
                            //Set the height of the joined wall
                            wallInfos[0][BuiltInParameter.WALL_USER_HEIGHT_PARAM].P[newWall] = wallInfos.FirstOrDefault().BaseP.DistanceTo(wallInfos.LastOrDefault().TopP);

                            //Restoring hosted inserts on the new wall
                            wallInfos.ForEach(x => x.OriginalWallInfo.RestoreHostInserts(newWall));

                            //Join Ends if they can be joined
                            var newWallCurve = newWall.GetLocationCurveCurve();
                            // For each end of the new wall, find the original wall that had an end
                            // at the same point and copy whether joins were allowed there. If
                            // neither wall matches, the default is left.
                            XYZ startSp = newWallCurve.GetEndPoint(0);
                            WallInfo startWallInfo = wallInfos.Find(x => x.OriginalWallInfo.StartPoint.IsTwoPointsEqualByDoubleComparison(startSp) || x.OriginalWallInfo.EndPoint.IsTwoPointsEqualByDoubleComparison(startSp));
                            if (startWallInfo != null)
                            {
                                WallUtilities.AllowWallJoinAtEnd(newWall, WallUtils.WallEndType.Start, startWallInfo.OriginalWallInfo.IsJoinAllowedAtPoint(startSp));
                            }
                            XYZ endSp = newWallCurve.GetEndPoint(1);
                            WallInfo endWallInfo = wallInfos.Find(x => x.OriginalWallInfo.StartPoint.IsTwoPointsEqualByDoubleComparison(endSp) || x.OriginalWallInfo.EndPoint.IsTwoPointsEqualByDoubleComparison(endSp));
                            if (endWallInfo != null)
                            {
                                WallUtilities.AllowWallJoinAtEnd(newWall, WallUtils.WallEndType.End, endWallInfo.OriginalWallInfo.IsJoinAllowedAtPoint(endSp));
                            }

                            //весь этот процесс нужен, чтобы корректно скорректировались концы
                            _docH.RegenerateDocument();
                            // End correction needs the regenerated geometry with the join flags
                            // already applied.
                            _wallEndsCorrector.CorrectEndsByNearbyWalls(newWall);

                            _docH.RegenerateDocument();
                            // Openings are inserted again only after the ends are corrected, so
                            // they are placed on the final geometry.
                            wallInfos.ForEach(x => _instanceOpeningsReinserter.Reinsert(x));

                            return (new List<Wall>() { newWall });
                        }
                        // This point is reached when every creation attempt fails. The deletion
                        // of the old walls is rolled back, and null is returned.
                        _docH.CommitSubTransaction(true);
                    }
                    catch (Exception ex)
                    {
                        // Any failure inside the creation block rolls the sub-transaction back
                        // (once committed above, it stays so) and returns null.
                        FileLogigng.WriteLine("Unexpected error:", ex);
                        _docH.CommitSubTransaction(true);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the wall.
        /// </summary>
        /// <param name="newProfile">The new profile.</param>
        /// <param name="wallInfo">The wall information.</param>
        private Wall CreateWallByProfileByV(ProfileByVectors newProfile, WallInfo wallInfo)
        {
            Wall newWall = null;
            try
            {
                // Attempts go from most to least faithful. The first uses the full profile with
                // its inner loops, the second projects every curve onto the profile plane of the
                // lower wall, and the third merges connected parallel curves and rebuilds the
                // profile.
                newWall = WallUtilities.NewWall(_docH.Doc, newProfile.AllProfileCurves, wallInfo.OriginalWallInfo.Type, wallInfo.OriginalWallInfo.WallLevel, wallInfo.OriginalWallInfo.IsFlipped, wallInfo.WallProfile.Normal);
                if (newWall == null)
                {
                    List<Curve> curves = newProfile.AllProfileCurves.Select(c => c.CurveProjectionOnPlane(wallInfo.WallProfile.ProfileByVectors.P)).ToList();
                    newWall = WallUtilities.NewWall(_docH.Doc, curves, wallInfo.OriginalWallInfo.Type, wallInfo.OriginalWallInfo.WallLevel, wallInfo.OriginalWallInfo.IsFlipped, wallInfo.WallProfile.Normal);
                    if (newWall == null)
                    {
                        ProfileByVectors transPr = ProfileByVectorsAnalyzer.GetProfileByVectors(
                            newProfile.AllProfileCurves.ConnectConnectedParallelCurves(),
                            wallInfo.WallProfile.ProfileByVectors.P,
                            wallInfo.WallProfile.ProfileByVectors.PV,
                            true);
                        newWall = WallUtilities.NewWall(_docH.Doc, transPr.AllProfileCurves, wallInfo.OriginalWallInfo.Type, wallInfo.OriginalWallInfo.WallLevel, wallInfo.OriginalWallInfo.IsFlipped, wallInfo.WallProfile.Normal);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and null is returned, so the caller can move on to the
                // contour-only fallback.
                FileLogigng.WriteLine("Unexpected error:", ex);
            }
            return newWall;
        }

        /// <summary>
        /// Tries to reorder the lines in the profiles when there is no possibility to create a wall right way.
        /// </summary>
        /// <param name="wallInfos">The wall Informations.</param>
        /// <param name="refnewProfile">The ref newProfile.</param>
        private Wall TryToReorderLinesInProfiles(List<WallInfo> wallInfos, ref CurveArray refnewProfile)
        {
            Wall newWall = null;
            try
            {
                XYZ leftToRightVector = wallInfos[0].WallProfile.ProfileByVectors.LeftToRightLine.GetVectorOfCurve();
                // Orders the curves clockwise from the lowest left point along the left-to-right
                // direction of the lower wall, using a tolerance of 0.0001.
                List<Curve> cs = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(refnewProfile.ToList(), leftToRightVector, XYZ.BasisZ, 0.0001, useOriginForLowestAndLeftCheck: false, doc: _docH.Doc);

                //if curves make closed profile
                if ((cs).CreateCurveLoop() != null)
                {
                    refnewProfile = cs.ConvertToArray();
                    newWall = WallUtilities.NewWall(_docH.Doc, refnewProfile, wallInfos[0].OriginalWallInfo.Type, wallInfos[0].OriginalWallInfo.WallLevel, wallInfos[0].OriginalWallInfo.IsFlipped, wallInfos[0].WallProfile.Normal);
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }
            return newWall;
        }
    }
}
