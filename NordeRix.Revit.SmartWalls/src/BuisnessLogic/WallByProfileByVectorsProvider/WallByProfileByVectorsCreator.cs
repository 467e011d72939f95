using NordeRix.ElementExtentions;
using Autodesk.Revit.DB;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Utilities;
using NordeRix.Utilities.Extensions;
using NordeRix.ElementUtils;
using WallUtils = NordeRix.ElementUtils.WallUtils;
using NordeRix.ElementUtils.ExtensionMethods;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using System;
using System.Linq;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider
{
    /// <summary>
    /// Rebuilds a wall from a ProfileByVectors and carries over the original wall's parameters,
    /// hosted inserts, levels and end-join flags. It works on the document held by the
    /// DocumentContainer.
    /// </summary>
    public class WallByProfileByVectorsCreator
    {
        private DocumentContainer _docH;
        private InstanceOpeningsReinserter _instanceOpeningsReinserter;
        public InstanceOpeningsReinserter InstanceOpeningsReinserter
        {
            get { return _instanceOpeningsReinserter; }
            set { _instanceOpeningsReinserter = value; }
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="docH">DocumentContainer</param>
        public WallByProfileByVectorsCreator(DocumentContainer docH)
        {
            this._docH = docH;
            _instanceOpeningsReinserter = new InstanceOpeningsReinserter(docH);
        }
        /// <summary>
        /// Method create wall using profile by vectors
        /// </summary>
        /// <param name="newProfile">New wall profile</param>
        /// <param name="type">Wall type</param>
        /// <param name="wallLevel">Wall level</param>
        /// <param name="isFlipped">Is flipped output wall</param>
        /// <param name="wallProfileNormal">Wall profile normal</param>
        /// <returns>Wall</returns>
        public Wall Create(
            ProfileByVectors newProfile, 
            WallType type, 
            Level wallLevel, 
            bool isFlipped,
            XYZ wallProfileNormal)
        {
            Wall newWall = null;
            try
            {
                // Tries up to five curve forms of the same profile, in a fixed order, and stops at
                // the first one that yields a wall. Changing the order changes which form wins
                // when more than one would succeed.
                newWall = WallUtilities.NewWall(_docH.Doc, newProfile.AllProfileCurvesWithContourStartingFromLeftSideCounterclockwise,
                    type, wallLevel, isFlipped, wallProfileNormal);
                if (newWall is null)
                {
                    newWall = WallUtilities.NewWall(_docH.Doc, newProfile.AllProfileCurves, type, wallLevel, isFlipped, wallProfileNormal);
                    if (newWall is null)
                    {
                        newWall = WallUtilities.NewWall(_docH.Doc, newProfile.AllProfileCurvesStartingFromLeftSideCounterclockwise, type,
                            wallLevel, isFlipped, wallProfileNormal);
                        if (newWall is null)
                        {
                            newWall = WallUtilities.NewWall(_docH.Doc, newProfile.ContourLoop, type, wallLevel, isFlipped, wallProfileNormal);
                            if (newWall is null)
                            {
                                newWall = WallUtilities.NewWall(_docH.Doc, newProfile.ContourLoopCounterclockwise, type, wallLevel,
                                    isFlipped, wallProfileNormal);

                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LoggingUtility.FileLogigng.WriteLine("Unexpected error:", ex);
            }

            // Returns null when every form fails or an exception is logged.
            return newWall;

        }
        /// <summary>
        /// Calculate offset
        /// </summary>
        /// <param name="newWall">New wall</param>
        /// <param name="profile">Profile</param>
        /// <param name="level">Level</param>
        /// <param name="orderDir">Order direction</param>
        /// <returns>Value</returns>
        public double CalculateOffset(Wall newWall, ProfileByVectors profile, Level level, XYZ orderDir)
        {
            // Returns 0 when the level has no plane or an error is logged, so that offset falls
            // back to the level itself.
            double result = 0;
            try
            {
                var levelPlane = level.GetPlane();
                if (levelPlane is not null)
                {
                    // orderDir picks the extreme point: -Z puts the highest profile point first
                    // (top offset), +Z puts the lowest first (base offset). The distance is signed
                    // by the plane normal. For example, a level at 3.0 and a lowest point at 3.5
                    // give a base offset of 0.5.
                    var curvePoints4Top = profile.ContourLoop.EndPoints().GetDistinctPoints().OrderPoints(orderDir);
                    var firstTopPoint = curvePoints4Top.FirstOrDefault();
                    var dimsTop = levelPlane.DistanceToPlaneWithRegardOfPlaneNormal(firstTopPoint);
                    result += dimsTop;
                }
            }
            catch (Exception ex)
            {
                LoggingUtility.FileLogigng.WriteLine(
                    $"CalculateTopOffset unexpected error for new wall with Id - {newWall.Id.IntOrLong()}", ex);
            }

            return result;
        }
        /// <summary>
        /// Recreate wall with tooth.
        /// Method recreate wall with tooth.
        /// Set all original wall parameters, host inserts.
        /// Join ability to wall end.
        /// </summary>
        /// <param name="wallInfo">Wall info</param>
        /// <param name="profileWithTooth">Profile with tooth</param>
        /// <param name="interlockingEnd"></param>
        /// <returns>New wall</returns>
        public Wall RecreateWallWithTooth(WallInfo wallInfo, ProfileByVectors profileWithTooth, ref WallUtils.WallEndType interlockingEnd)
        {
            Wall newWall = null;
            try
            {
                //  Create new wall with profile
                newWall = Create(profileWithTooth, wallInfo.OriginalWallInfo.Type, 
                    wallInfo.OriginalWallInfo.WallLevel, wallInfo.OriginalWallInfo.IsFlipped,
                    wallInfo.WallProfile.Normal);
                if (newWall is null)
                {
                    return null;
                }

                // Regenerates so that the new wall's geometry and parameters are current before
                // values are copied onto it.
                _docH.RegenerateDocument();
                //  Restore original wall parameters from old wall to new wall
                wallInfo.OriginalWallInfo.RestoreParameters(newWall);

                //  copy original hosted inserts from old wall to new wall
                wallInfo.OriginalWallInfo.RestoreHostInserts(newWall, 0);
                //  Set flag isJoinable to new wall
                if (interlockingEnd != WallUtils.WallEndType.Unknown)
                {
                    // The caller's interlockingEnd is replaced with the end that actually applies
                    // to the new wall, which may be swapped if the wall direction came out
                    // reversed.
                    interlockingEnd = SetAllowDisallowWallEnds(wallInfo, newWall, interlockingEnd);
                }
                else
                {
                    SetAllowDisallowWallEnds(wallInfo, newWall);
                }

                //  Set top constraint and offset
                if (wallInfo.TopLevel is null || wallInfo.TopLevel.UniqueId == wallInfo.BaseLevel.UniqueId)
                {
                    wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall] = null;
                    double wallHeight = profileWithTooth.BP.Bottom.DistanceTo(profileWithTooth.BP.Top);
                    wallInfo[BuiltInParameter.WALL_USER_HEIGHT_PARAM].P[newWall] = wallHeight;
                }
                else
                {
                    // The top level is set before the offset because the top offset is measured
                    // from that level.
                    wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall] = wallInfo.TopLevel;
                    wallInfo[BuiltInParameter.WALL_TOP_OFFSET].P[newWall] =
                        CalculateOffset(newWall, profileWithTooth, 
                        wallInfo.TopLevel, XYZ.BasisZ.Negate());
                }
                //  Set base offset
                wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[newWall] = CalculateOffset(newWall, profileWithTooth, wallInfo.BaseLevel, XYZ.BasisZ);

                //  Set location input type
                unchecked
                {
                    // Copies the stored value of this parameter id onto the new wall unchanged.
                    wallInfo[(BuiltInParameter)(-1001122L)].P[newWall] = wallInfo[(BuiltInParameter)(-1001122L)].Value;
                }

                // Try reinsert any instance openings on wall if any.
                _instanceOpeningsReinserter.Reinsert(wallInfo);
            }
            catch (Exception ex)
            {
                // A wall left partly configured is not handed on; the callers roll back on null.
                LoggingUtility.FileLogigng.WriteLine("Unexpected error:", ex);
                newWall = null;
            }

            return newWall;
        }
        /// <summary>
        /// Set to wall allow / disallow join ability of ends
        /// </summary>
        /// <param name="wallInfo">Old wall info</param>
        /// <param name="newWall">New wall</param>
        /// <param name="interlockingEnd"></param>
        public WallUtils.WallEndType SetAllowDisallowWallEnds(WallInfo wallInfo, Wall newWall,
            WallUtils.WallEndType interlockingEnd)
        {
            // Any value other than Start, including Unknown, maps the opposite end to Start.
            var notInterlockingEnd = interlockingEnd == WallUtils.WallEndType.Start ? WallUtils.WallEndType.End : WallUtils.WallEndType.Start;
            // The flag is read before any direction swap, so it belongs to the original wall's
            // geometric end.
            var joinAllowedAtNotInterlockingEnd = wallInfo.OriginalWallInfo.IsJoinAllowedAtEnd(notInterlockingEnd);

            // Need to test Wall Direction because not all Revit Operation changed it as expectable

            var newWallDirNotMatchesExpectable = !newWall.GetLocationCurveCurveAsCopy().Direction().AreEqual(wallInfo.WallProfile.ProfileCurve.Direction());

            // If the new location curve runs opposite to the profile curve, Start and End trade
            // places. The interlocking end is flipped to keep it on the same physical end.
            if (newWallDirNotMatchesExpectable)
            {
                interlockingEnd = interlockingEnd == WallUtils.WallEndType.Start ? WallUtils.WallEndType.End : WallUtils.WallEndType.Start;
            }

            var finalNotInterlockingEnd = interlockingEnd == WallUtils.WallEndType.Start ? WallUtils.WallEndType.End : WallUtils.WallEndType.Start;

            // Only the non-interlocking end gets the original's flag. The interlocking end is
            // always disallowed, so the tooth is not trimmed by automatic joins.
            WallUtilities.AllowWallJoinAtEnd(newWall, finalNotInterlockingEnd, joinAllowedAtNotInterlockingEnd);

            WallUtilities.DisallowWallJoinAtEnd(newWall, interlockingEnd);

            return interlockingEnd;
        }
        /// <summary>
        /// Set to wall allow / disallow join ability of ends
        /// </summary>
        /// <param name="wallInfo">Old wall info</param>
        /// <param name="newWall">New wall</param>
        public void SetAllowDisallowWallEnds(WallInfo wallInfo, Wall newWall)
        {
            var startJoinAllowed = wallInfo.OriginalWallInfo.IsJoinAllowedAtEnd(WallUtils.WallEndType.Start);
            var endJoinAllowed = wallInfo.OriginalWallInfo.IsJoinAllowedAtEnd(WallUtils.WallEndType.End);

            // Need to test Wall Direction because not all Revit Operation changed it as expectable

            var wallDirectionIsExpected = newWall.GetLocationCurveCurveAsCopy().Direction().AreEqual(wallInfo.WallProfile.ProfileCurve.Direction());

            // A reversed location curve swaps the physical ends, so the flags are swapped to stay
            // with the same geometric end.
            if (wallDirectionIsExpected is false)
            {
                NordeRix.Utilities.GenericUtils.SwapUtills.Swap(ref startJoinAllowed, ref endJoinAllowed);
            }

            WallUtilities.AllowWallJoinAtEnd(newWall, WallUtils.WallEndType.Start, startJoinAllowed);

            WallUtilities.AllowWallJoinAtEnd(newWall, WallUtils.WallEndType.End, endJoinAllowed);
        }

    }
}
