/*
 * Joins two wall profiles that face each other across a gap into one joined profile with openings.
 * Provide tries three strategies in turn. First, if both walls have interlocking settings,
 * RemoveTooths unions both wall solids with a bridging box. Second,
 * ConnectToProfilesByProfilesByVectors joins the two ProfileByVectors to a plane chosen by
 * CalculatePlaneForJoin. Last, a curve-based path reopens each outline at its near end and links
 * the two with new lines. Each strategy finds the facing ends through
 * GetNearestToEndPointsOfProfilesLocationCurves, and a failure at any step yields null rather than
 * an exception.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Utilities;
using System;
using System.Linq;
using NordeRix.Geometry.Models;
using NordeRix.GeometryAnalyzer.Enums;
using NordeRix.SplitExtentions.Models;
using NordeRix.Utilities.Extensions;
using Plane = Autodesk.Revit.DB.Plane;
using NordeRix.ElementUtils;
using WallUtils = NordeRix.ElementUtils.WallUtils;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers.PofilesJoin
{
    /// <summary>
    /// Value provider that turns a list of walls into one joined profile; only the first two
    /// entries of the list are read.
    /// </summary>
    internal class ByGapProfileJoinProvider : IValueProvider<List<WallInfo>, IJoinedWallProfile>
    {
        /// <summary>
        /// Gives ShortCurveTolerance for solid-to-profile extraction and the joining analyzer, and
        /// is passed through to the joining call itself.
        /// </summary>
        private readonly DocumentContainer _docH;

        public ByGapProfileJoinProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns the first strategy's result that succeeds, or null if all fail; a list with
        /// fewer than two entries throws inside the try and also yields null.
        /// </summary>
        public IJoinedWallProfile Provide(List<WallInfo> profiles)
        {
            JoinedStraightWallProfile newWallProfile = null;
            
            try
            {
                #region New sampe alghoritm

                // The tooth-removal strategy needs interlocking settings on both walls, since
                // RemoveTooths reads the tooth length and gap from the main wall's end settings.
                if (newWallProfile == null && profiles[0].AppliedInterlockingSettings != null && profiles[1].AppliedInterlockingSettings != null)
                {
                    var newPbv = RemoveTooths(profiles[0], profiles[1]);
                    if (newPbv != null)
                    {
                        newWallProfile = new JoinedStraightWallProfile
                        {
                            Profile = newPbv.ContourLoop.ConvertToArray(),
                            ProfileByV = newPbv
                        };
                        // Inner loops of the unioned profile are carried over as openings.
                        if (!CollectionUtils.IsNullOrEmptyIList(newPbv.InnerLoops))
                        {
                            newPbv.InnerLoops.ForEach(loop => newWallProfile.OpeningsProfiles.Add(loop.ToCurveArray()));
                        }
                        return newWallProfile;
                    }
                }

                #endregion

                #region New alghoritm

                // Runs when tooth removal was skipped or gave no single profile; a null result
                // falls through to the curve-based path below.
                newWallProfile = ConnectToProfilesByProfilesByVectors(profiles[0], profiles[1]);

                #endregion

                #region Stari algslva

                // Curve-based path, used only when both ProfileByVectors strategies returned null;
                // both WallProfile values must be StraightWallProfile or the null cast throws and
                // the catch returns null.
                if (newWallProfile == null)
                {
                    var wallProfile1 = profiles[0].WallProfile as StraightWallProfile;
                    var wallProfile2 = profiles[1].WallProfile as StraightWallProfile;
                    var lp1Sp = CurveUtils.GetEndPoint(wallProfile1.ProfileCurve, 0);
                    var lp1Ep = CurveUtils.GetEndPoint(wallProfile1.ProfileCurve, 1);
                    var lp2Sp = CurveUtils.GetEndPoint(wallProfile2.ProfileCurve, 0);
                    var lp2Ep = CurveUtils.GetEndPoint(wallProfile2.ProfileCurve, 1);

                    // Picks the pair of location-curve end points, one per wall, that lie closest
                    // to each other; these are the ends facing the gap.
                    var nearestPoints = PointUtils.GetNearestTwoPoints(new List<XYZ> { lp1Sp, lp1Ep }, new List<XYZ> { lp2Sp, lp2Ep });
                    if (nearestPoints?.Count == 2)
                    {
                        // Compares with a tolerance to learn which end of each curve was picked;
                        // when neither matches the start point the end point is used.
                        var profile1Site = nearestPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(lp1Sp))
                            ? lp1Sp
                            : lp1Ep;
                        var profile2Site = nearestPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(lp2Sp))
                            ? lp2Sp
                            : lp2Ep;

                        // Strips each outline's edge on the vertical line through the facing end,
                        // leaving an outline that is open toward the gap.
                        var wp1Curves = PrepareProfileByEndPoint(wallProfile1.Profile.ToList(), profile1Site);
                        var wp2Curves = PrepareProfileByEndPoint(wallProfile2.Profile.ToList(), profile2Site);

                        if (wp1Curves != null && wp2Curves != null)
                        {
                            // Loops that are already closed inside the opened outline are kept
                            // apart as openings; the rest are flattened into one open chain of
                            // curves.
                            var wp1CurvesPossibleProfiles =
                                CurvesAnalyzer.FindAllPossibleContourLoops(wp1Curves);

                            var wp1ClosedProfiles = wp1CurvesPossibleProfiles.FindAll(x =>
                                x.CheckIfLoopIsClosed(null, 0.0001));
                            wp1CurvesPossibleProfiles.RemoveAll(x =>
                                x.CheckIfLoopIsClosed(null, 0.0001));
                            var prePrepare1Profile = new List<Curve>();
                            wp1CurvesPossibleProfiles.ForEach(x => prePrepare1Profile.AddRange(x));
                            

                            var wp2CurvesPossibleProfiles =
                                CurvesAnalyzer.FindAllPossibleContourLoops(wp2Curves);
                            var wp2ClosedProfiles = wp2CurvesPossibleProfiles.FindAll(x =>
                                x.CheckIfLoopIsClosed(null, 0.0001));
                            wp2CurvesPossibleProfiles.RemoveAll(x =>
                                x.CheckIfLoopIsClosed(null, 0.0001));
                            var prePrepare2Profile = new List<Curve>();
                            wp2CurvesPossibleProfiles.ForEach(x => prePrepare2Profile.AddRange(x));

                            // Goes on only if each open chain can be closed by adding a single
                            // curve, i.e. the outline lost exactly one side at the gap.
                            if (CurveUtils.TryToCloseLoopByOneMissing(prePrepare1Profile.Select(x => x).ToList()).CheckIfLoopIsClosed(null, 0.0001))
                            {
                                if (CurveUtils.TryToCloseLoopByOneMissing(prePrepare2Profile.Select(x => x).ToList()).CheckIfLoopIsClosed(null, 0.0001))
                                {
                                    // Open ends are curves joined to just one neighbour; indexing
                                    // [0] and [1] needs at least two of them, and fewer throws
                                    // into the outer catch.
                                    var openEndCurves1 = prePrepare1Profile.FindAll(x =>
                                        CurveUtils.GetConnectedCurvesOnEndsOfCurve(prePrepare1Profile, x, 0.0001)?.Count == 1);
                                    var openEnd1Point1 = CurveUtils.GetNotConnectedEndPointOfCurve(prePrepare1Profile, openEndCurves1[0]);
                                    var openEnd1Point2 = CurveUtils.GetNotConnectedEndPointOfCurve(prePrepare1Profile, openEndCurves1[1]);

                                    if (openEnd1Point1 != null && openEnd1Point2 != null)
                                    {
                                        var openEndCurves2 = prePrepare2Profile.FindAll(x =>
                                            CurveUtils.GetConnectedCurvesOnEndsOfCurve(prePrepare2Profile, x, 0.0001)?.Count == 1);
                                        var openEnd2Point1 = CurveUtils.GetNotConnectedEndPointOfCurve(prePrepare2Profile, openEndCurves2[0]);
                                        var openEnd2Point2 = CurveUtils.GetNotConnectedEndPointOfCurve(prePrepare2Profile, openEndCurves2[1]);

                                        if (openEnd2Point1 != null && openEnd2Point2 != null)
                                        {
                                            // Each open end of the first outline is matched to the
                                            // nearer open end of the second, so the two new lines
                                            // bridge the gap without crossing.
                                            var openEnds2 = new List<XYZ> { openEnd2Point1, openEnd2Point2 };
                                            var nearestPoint1 = openEnd1Point1.GetNearestPoint(openEnds2);
                                            var nearestPoint2 = openEnd1Point2.GetNearestPoint(openEnds2);

                                            // Order is first chain, bridge, second chain, bridge;
                                            // the loop finder below gets the whole set at once.
                                            var joinedCurves = new List<Curve>();
                                            joinedCurves.AddRange(prePrepare1Profile);
                                            joinedCurves.Add(LineUtils.NewLineBound(openEnd1Point1, nearestPoint1));
                                            joinedCurves.AddRange(prePrepare2Profile);
                                            joinedCurves.Add(LineUtils.NewLineBound(openEnd1Point2, nearestPoint2));

                                            // Accepted only if the bridged curves make exactly one
                                            // closed loop; otherwise newWallProfile stays null.
                                            var joinedLoops = CurvesAnalyzer.FindAllPossibleContourLoops(joinedCurves);
                                            if (joinedLoops?.Count == 1 && joinedLoops[0].CheckIfLoopIsClosed(null, 0.0001))
                                            {
                                                // Collinear neighbours are merged so that a straight
                                                // edge split at the old gap becomes one curve.
                                                newWallProfile = new JoinedStraightWallProfile
                                                {
                                                    Profile = joinedLoops[0]
                                                        .ConnectConnectedParallelCurves()
                                                        .ConvertToArray()
                                                };

                                                // Openings from both walls are rotated to start with
                                                // a line that is not horizontal, judged against the
                                                // first wall's curve direction in both cases.
                                                wp1ClosedProfiles?.ForEach(x =>
                                                {
                                                    newWallProfile.OpeningsProfiles.Add(
                                                        x.ConnectConnectedParallelCurves()
                                                            .GetSequenceStartingWithNotHorizontalLine(
                                                                wallProfile1.ProfileCurve.GetVectorOfCurve())
                                                            .ConvertToArray());
                                                });

                                                wp2ClosedProfiles?.ForEach(x =>
                                                {
                                                    newWallProfile.OpeningsProfiles.Add(
                                                        x.ConnectConnectedParallelCurves()
                                                            .GetSequenceStartingWithNotHorizontalLine(
                                                                wallProfile1.ProfileCurve.GetVectorOfCurve())
                                                            .ConvertToArray());
                                                });

                                                // Openings stored on the source profiles are added
                                                // after those found in the reopened outlines.
                                                if (wallProfile1.OpeningsProfiles != null)
                                                {
                                                    newWallProfile.OpeningsProfiles.AddRange(wallProfile1.OpeningsProfiles);
                                                }

                                                if (wallProfile2.OpeningsProfiles != null)
                                                {
                                                    newWallProfile.OpeningsProfiles.AddRange(wallProfile2.OpeningsProfiles);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch
            {
                // ignored
            }
            // Null unless the curve-based path finished; exceptions anywhere above also end here
            // with null.
            return newWallProfile;
        }

        /// <summary>
        /// Bridges the gap with a box one tooth-plus-gap long centred between the facing ends, then
        /// unions it with both wall solids and reads back a single profile. Returns null if any
        /// solid is missing, more or fewer than one profile results, or anything throws.
        /// </summary>
        private ProfileByVectors RemoveTooths(WallInfo wallInfo1, WallInfo wallInfo2)
        {
            try
            {
                // Wall1 is always the main wall and wall2 the connected wall in the returned pair.
                var nearestToEndPoints =
                    GetNearestToEndPointsOfProfilesLocationCurves(wallInfo1, wallInfo2);

                if (nearestToEndPoints == null)
                {
                    return null;
                }

                // Tooth sizes come only from the main wall's settings at its facing end.
                var interlockConfiguration1 = nearestToEndPoints.MainWall.Wi
                    .AppliedInterlockingSettings.GetEndSettings(nearestToEndPoints.MainWall.End)
                    .AppliedConfiguration;
                // Example: TopToothLength 0.2 and VerticalGap 0.1 give a box length of 0.3 and a
                // half length of 0.15.
                var toothesIntersectionLength = interlockConfiguration1.InterlockSettings.TopToothLength +
                                                interlockConfiguration1.InterlockSettings.VerticalGap;
                var toothHalfLength = toothesIntersectionLength / 2.0;

                // Each VectorFromEnd points from the facing end toward the opposite end of the
                // same curve: a Start facing end takes end point 1, otherwise end point 0.
                nearestToEndPoints.MainWall.VectorFromEnd = nearestToEndPoints.MainWall.EndPoint.GetVector(
                    nearestToEndPoints.MainWall.Wi.WallProfile.ProfileCurve.GetEndPoint(
                        nearestToEndPoints.MainWall.End == WallUtils.WallEndType.Start ? 1 : 0));
                nearestToEndPoints.ConnectedWall.VectorFromEnd = nearestToEndPoints.ConnectedWall.EndPoint.GetVector(
                    nearestToEndPoints.ConnectedWall.Wi.WallProfile.ProfileCurve.GetEndPoint(
                        nearestToEndPoints.ConnectedWall.End == WallUtils.WallEndType.Start ? 1 : 0));

                // Vertical line through the midpoint between the two facing ends; the box is built
                // around it.
                var midLine =
                    nearestToEndPoints.MainWall.EndPoint.GetMiddlePoint(nearestToEndPoints.ConnectedWall.EndPoint)
                        .NewLine(XYZ.BasisZ, false);

                // The connected wall's top and base planes (TopP, BaseP) cut the mid line, giving
                // a vertical segment from base to top at the midpoint.
                var conectedPos2EndPoint = nearestToEndPoints.ConnectedWall.Wi.TopP.Intersect(midLine);
                var conectedPos1EndPoint =
                    nearestToEndPoints.ConnectedWall.Wi.BaseP.Intersect(midLine).NewLine(conectedPos2EndPoint);

                // The segment is moved half the box length along the main wall's VectorFromEnd,
                // then a copy is moved the full length back. With the 0.15 and 0.3 example, the
                // two sides sit at +0.15 and −0.15 multiples of that vector around the midpoint.
                var pos1Transform = Transform.CreateTranslation(nearestToEndPoints.MainWall.VectorFromEnd * toothHalfLength);
                var pos1TrC = conectedPos1EndPoint.CreateTransformed(pos1Transform);

                var pos2Transform = Transform.CreateTranslation(nearestToEndPoints.MainWall.VectorFromEnd.Negate() * toothesIntersectionLength);
                var pos2TrC = pos1TrC.CreateTransformed(pos2Transform);

                // Joining matching ends of the two vertical sides closes a four-sided loop.
                var topLine = pos1TrC.GetEndPoint(0).NewLine(pos2TrC.GetEndPoint(0));
                var bottomLine = pos1TrC.GetEndPoint(1).NewLine(pos2TrC.GetEndPoint(1));
                
                // The loop is given 0.3 of thickness along the first wall's negated normal.
                var solid1 = CurvesAnalyzer.FindContourLoop(pos1TrC, new List<Curve> { pos1TrC, bottomLine, pos2TrC, topLine }, 0.001).GetInflatedSolid(wallInfo1.WallProfile.ProfileByVectors.PV.N.Negate(), 0.3);
                
                if (solid1 == null)
                {
                    return null;
                }

                // Both wall solids use the first wall's negated normal and the same 0.3 thickness
                // so that they line up with the box for the union.
                var solid2 = wallInfo1.WallProfile.ProfileByVectors.GetSolidForContour(wallInfo1.WallProfile.ProfileByVectors.PV.N.Negate(), 0.3);
                
                if (solid2 == null)
                {
                    return null;
                }

                var solid3 = wallInfo2.WallProfile.ProfileByVectors.GetSolidForContour(wallInfo1.WallProfile.ProfileByVectors.PV.N.Negate(), 0.3);

                if (solid3 == null)
                {
                    return null;
                }

                // Box first, then the second wall, so one solid covers both walls and the gap
                // between them.
                var rSolid = BooleanOperationsUtils.ExecuteBooleanOperation(solid2, solid1, BooleanOperationsType.Union);
                rSolid = BooleanOperationsUtils.ExecuteBooleanOperation(rSolid, solid3, BooleanOperationsType.Union);

                // The union is cut back to profiles on the first wall's plane and vectors.
                var newPbvs = ProfileByVectorsAnalyzer.GetPosibleProfilesFromSolid(rSolid, wallInfo1.WallProfile.ProfileByVectors.P, wallInfo1.WallProfile.ProfileByVectors.PV, _docH.ShortCurveTolerance);

                // More than one profile means the union did not come out as one piece, and it is
                // treated as a failure.
                if (newPbvs != null && newPbvs.Count == 1)
                {
                    return newPbvs[0];
                }

            }
            catch (Exception)
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// Removes the outline edges on the vertical line through the given end point and puts back
        /// only the parts of the common curves that are not on those edges. Returns null if no edge
        /// lies on that line, no common curves result, or an exception occurs.
        /// </summary>
        private List<Curve> PrepareProfileByEndPoint(List<Curve> profileCurves, XYZ profile1P)
        {
            try
            {
                // Unbounded vertical line through the end point; every curve of the end edge lies
                // on it.
                var connectionCurve = LineUtils.NewLineUnbound(profile1P, XYZ.BasisZ);
                // Curves on the vertical line at the facing end within 0.001.
                var profileCommonCurves = profileCurves.FindAll(x => CurveUtils.IsOnCurve(x, connectionCurve, 0.001) == true);

                if (!CollectionUtils.IsNullOrEmptyIList(profileCommonCurves))
                {
                    // The common curves come from HelperProfileUtils, and any that lie on the
                    // removed edge curves are then dropped.
                    var wpCommonCurves = HelperProfileUtils.CalculateCommonProfileCurves(profileCommonCurves);

                    if (!CollectionUtils.IsNullOrEmptyIList(wpCommonCurves))
                    {
                        // Uklonimo sve segmente koji su na ose
                        wpCommonCurves.RemoveAll(x => x.IsOnCurves(profileCommonCurves, 0.001));

                        // Result is what remains of the common curves plus every curve that is not
                        // on the vertical line.
                        var prExt = new List<Curve>();
                        prExt.AddRange(wpCommonCurves);
                        prExt.AddRange(profileCurves.FindAll(x => CurveUtils.IsOnCurve(x, connectionCurve, 0.001) == false));

                        return prExt;
                    }
                }
            }
            catch
            {
                
            }

            // Reached when either check fails or an exception was swallowed.
            return null;
        }
        
        /// <summary>
        /// Finds a join plane between the two walls and lets the analyzer join their
        /// ProfileByVectors to it. Returns null if no plane is found or the join fails, and unlike
        /// the other helpers it logs the exception.
        /// </summary>
        private JoinedStraightWallProfile ConnectToProfilesByProfilesByVectors(WallInfo wallInfo1, WallInfo wallInfo2
            )
        {
            JoinedStraightWallProfile newWallProfile = null;
            try
            {
                var connectionPlane = CalculatePlaneForJoin(wallInfo1, wallInfo2);

                if (connectionPlane != null)
                {
                    // The joining analyzer uses the gap plane plus the short-curve tolerance and
                    // document data from _docH.
                    var rProfileByVectors = ProfileByVectorsAnalyzer.JoinProfilesWithGapToPlaneBetween(wallInfo1.WallProfile.ProfileByVectors, wallInfo2.WallProfile.ProfileByVectors, connectionPlane, _docH.ShortCurveTolerance, _docH);

                    if (rProfileByVectors != null)
                    {
                        // Both source profiles are kept as GeneratingProfiles of the joined
                        // result.
                        newWallProfile = new JoinedStraightWallProfile
                        {
                            Profile = rProfileByVectors.ContourLoop.ToCurveArray(),
                            ProfileByV = rProfileByVectors,
                            GeneratingProfiles = new List<IWallProfile> { wallInfo1.WallProfile, wallInfo2.WallProfile }
                        };
                        if (!CollectionUtils.IsNullOrEmptyIList(rProfileByVectors.InnerClosedLoops))
                        {
                            rProfileByVectors.InnerClosedLoops.ForEach(loop =>
                                newWallProfile.OpeningsProfiles.Add(loop.ToCurveArray()));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Logged and swallowed; newWallProfile stays null in this case.
                FileLogigng.WriteLine("Unexpected error:", exception);
            }
            return newWallProfile;
        }

        /// <summary>
        /// Picks the plane, normal to the line between the facing ends, where the two walls should
        /// meet. It starts with the midpoint plane and may move it to one wall's side point
        /// depending on how the side curves there meet. Returns the midpoint plane when the
        /// side-curve checks do not apply or throw, and null only if the facing ends cannot be
        /// found.
        /// </summary>
        private Plane CalculatePlaneForJoin(WallInfo wallInfo1, WallInfo wallInfo2)
        {
            Plane cPlane = null;

            try
            {
                var nearestToEndPoints = GetNearestToEndPointsOfProfilesLocationCurves(wallInfo1, wallInfo2);

                if (nearestToEndPoints == null)
                {
                    return null;
                }

                // p1 is on the first wall and p2 on the second; eVector runs from p1 to p2 and is
                // the normal of every candidate plane.
                var p1 = nearestToEndPoints.MainWall.EndPoint;
                var p2 = nearestToEndPoints.ConnectedWall.EndPoint;

                var eVector = p1.GetVector(p2);

                // Default answer; set before the risky steps so an exception later still returns
                // the midpoint plane.
                var middlePlane = p1.GetMiddlePoint(p2).NewPlane(eVector);
                cPlane = middlePlane;
                // Both start as the plane at p1 and are then replaced by the closest parallel
                // bounding plane of each wall, giving each wall's end plane at the gap.
                var lpPlane = p1.NewPlane(p1.GetVector(p2));
                var rpPlane = p1.NewPlane(p1.GetVector(p2));

                BoundingPlanePosition lBoundingPos = BoundingPlanePosition.Undefined;
                lpPlane = wallInfo1.WallProfile.ProfileByVectors.BP.FindNearestParallelPlaneToPlane(lpPlane, ref lBoundingPos);

                BoundingPlanePosition rBoundingPos = BoundingPlanePosition.Undefined;
                rpPlane = wallInfo2.WallProfile.ProfileByVectors.BP.FindNearestParallelPlaneToPlane(rpPlane, ref rBoundingPos);

                // Face side curves of each wall, kept only when one end lies on that wall's end
                // plane.
                var lpCurves = wallInfo1.WallProfile.ProfileByVectors.GetSideCurvesByBoundingPosition(BoundingPlanePosition.Face);

                var rpCurves = wallInfo2.WallProfile.ProfileByVectors.GetSideCurvesByBoundingPosition(BoundingPlanePosition.Face);

                lpCurves = lpCurves.FindAll(c => lpPlane.IsOnPlane(c.GetEndPoint(0)) || lpPlane.IsOnPlane(c.GetEndPoint(1)));
                rpCurves = rpCurves.FindAll(c => rpPlane.IsOnPlane(c.GetEndPoint(0)) || rpPlane.IsOnPlane(c.GetEndPoint(1)));
                
                // The refined choice needs exactly one such curve per wall; otherwise the midpoint
                // plane is returned.
                if (lpCurves.Count == 1 && rpCurves.Count == 1)
                {
                    // lp1 nearest P, rp2 nearest P
                    var lpVectors = new List<Tuple<XYZ, XYZ, Curve>>();

                    // The point of each curve that lies on the end plane, with the curve's
                    // direction from that point, tagged with its curve for lookup later.
                    var lp1 = lpPlane.IsOnPlane(lpCurves[0].GetEndPoint(0)) ? lpCurves[0].GetEndPoint(0) : lpCurves[0].GetEndPoint(1);
                    var lp1Vector = VectorUtils.GetVectorFromPoint(lpCurves[0], lp1, true);

                    lpVectors.Add(new Tuple<XYZ, XYZ, Curve>(lp1, lp1Vector, lpCurves[0]));

                    var rp1 = rpPlane.IsOnPlane(rpCurves[0].GetEndPoint(0))
                        ? rpCurves[0].GetEndPoint(0)
                        : rpCurves[0].GetEndPoint(1);
                    var rp1Vector = VectorUtils.GetVectorFromPoint(rpCurves[0], rp1, true);

                    lpVectors.Add(new Tuple<XYZ, XYZ, Curve>(rp1, rp1Vector, rpCurves[0]));

                    // Ordering along the first wall's Right vector makes destP1 the leftmost and
                    // destP2 the rightmost, whichever wall each belongs to.
                    var rV = wallInfo1.WallProfile.ProfileByVectors.PV.Right;
                    var points = new List<XYZ> { lp1, rp1 };
                    points = points.OrderPoints(rV);


                    var destP1 = points[0];
                    var destP2 = points[1];

                    // Candidate planes through each side point, parallel to the midpoint plane.
                    var destPlane1 = destP1.NewPlane(eVector);
                    var destPlane2 = destP2.NewPlane(eVector);

                    var tV = wallInfo1.WallProfile.ProfileByVectors.PV.Top;
                    var nV = wallInfo1.WallProfile.ProfileByVectors.PV.N;

                    // The tuples are matched by point to recover the face curve at each ordered
                    // point.
                    var p1Curve = lpVectors.Find(x => x.Item1.ArePointsEqual(points[0])).Item3;
                    var p2Curve = lpVectors.Find(x => x.Item1.ArePointsEqual(points[1])).Item3;

                    Curve extendedC = null;

                    Curve extendedNextC = null;

                    // Extends the two curves toward one of the candidate planes so that they
                    // touch. If extendedC is left null, GetEndPoint below throws and the catch
                    // returns the midpoint plane.
                    var extendPlane = CalculateExtensionToPlane(p1Curve, p2Curve, destPlane1, destPlane2, middlePlane, ref extendedC, ref extendedNextC);

                    // Ends of the extended curves that lie on the chosen plane.
                    var extendedEnd =
                        extendPlane.IsOnPlane(extendedC.GetEndPoint(0))
                            ? extendedC.GetEndPoint(0)
                            : extendedC.GetEndPoint(1);
                    var extendedNextEnd =
                        extendPlane.IsOnPlane(extendedNextC.GetEndPoint(0))
                            ? extendedNextC.GetEndPoint(0)
                            : extendedNextC.GetEndPoint(1);

                    // Chain of curves across the gap: first curve, a bridging line only when the
                    // two ends differ, then the second curve.
                    var projectionCurves = new List<Curve> {extendedC};

                    if (!extendedEnd.ArePointsEqual(extendedNextEnd))
                    {
                        var extendedCurve = extendedEnd.NewLine(extendedNextEnd);
                        projectionCurves.Add(extendedCurve);
                    }

                    projectionCurves.Add(extendedNextC);

                    // The bottom bounding plane is only used to compare arc heights.
                    var btmPlane = ((BoundingPlanesBase)wallInfo1.WallProfile.ProfileByVectors.BP).Bottom;

                    // Each neighbouring pair of curves is checked in order; a later match
                    // overwrites an earlier one.
                    for (var i = 0; i < projectionCurves.Count - 1; i++)
                    {
                        var c1 = projectionCurves[i];
                        var c2 = projectionCurves[i + 1];
                        var interSectPoint = c1.GetConnectionPoint(c2);
                        if (interSectPoint == null)
                        {
                            continue;
                        }

                        // angle1 is taken from the top vector tV to c1's direction away from the
                        // shared point, angle2 from c2's direction to tV, both on the plane with
                        // normal nV.
                        var angle1 = tV.GetAngleOnPlane((c1.GetVectorFromPoint(interSectPoint)), nV);
                        var angle2 = (c2.GetVectorFromPoint(interSectPoint)).GetAngleOnPlane(tV, nV);
                        
                        if (c1 is Line && c2 is Line)
                        {
                            // For two lines, a 180 angle2 (c2 running straight down from the
                            // joint) leaves the plane unchanged.
                            if (!angle2.IsAngle180())
                            {
                                // c2 running straight up picks the right point and skips the next
                                // pair, so this choice is kept unless a later pair changes it.
                                if (angle2.IsAngle0())
                                {
                                    cPlane = destP2.NewPlane(eVector);
                                    i++;
                                    continue;
                                }

                                if (angle1.IsAngle0())
                                {
                                    cPlane = destP1.NewPlane(eVector);
                                    continue;
                                }

                                // A line at 90 degrees to the top picks its own side, unless the
                                // other line is vertical.
                                if (angle2.IsAngle90() && !angle1.IsAngle0or180())
                                {
                                    cPlane = destP2.NewPlane(eVector);
                                    continue;
                                }

                                if (angle1.IsAngle90() && !angle2.IsAngle0or180())
                                {
                                    cPlane = destP1.NewPlane(eVector);
                                }
                            }
                        }
                        else if (c1 is Line && c2 is Arc)
                        {
                            // For a line and an arc, the plane goes through destP2 when the arc
                            // touches destP2, otherwise through destP1.
                            cPlane = c2.EndPoints().Any(x => x.ArePointsEqual(destP2))
                                ? destP2.NewPlane(eVector)
                                : destP1.NewPlane(eVector);
                        }
                        else if (c1 is Arc && c2 is Line)
                        {
                            cPlane = c1.EndPoints().Any(x => x.ArePointsEqual(destP2))
                                ? destP2.NewPlane(eVector)
                                : destP1.NewPlane(eVector);
                        }
                        else if (c1 is Arc && c2 is Arc)
                        {
                            // For two arcs the one reaching higher above the bottom plane wins;
                            // equal heights leave the plane as it was.
                            var c1DistFromP =
                                (SplitPointsByTopBoundaryProvider.FindMaxDistFromGround(c1, btmPlane));
                            var c2DistFromP =
                                (SplitPointsByTopBoundaryProvider.FindMaxDistFromGround(c2, btmPlane));

                            if (c1DistFromP.IsMoreAndNotEqual(c2DistFromP))
                            {
                                cPlane = destP1.NewPlane(eVector);
                            }
                            else if (c2DistFromP.IsMoreAndNotEqual(c1DistFromP))
                            {
                                cPlane = destP2.NewPlane(eVector);
                            }
                        }
                    }
                }
            }
            catch
            {
               // ignored
            }

            // Midpoint plane, a side-point plane, or null if the facing ends could not be found.
            return cPlane;
        }
        

        /// <summary>
        /// Picks which of three plane choices makes the two curves touch, and returns the extended
        /// curves through the ref parameters. Order of preference is the left plane, then the
        /// middle plane, then the right plane.
        /// </summary>
        private Plane CalculateExtensionToPlane(Curve leftC, Curve rightC, Plane lpPlane, Plane rpPlane, Plane middlePlane, ref Curve extendedC, ref Curve extendedNextC)
        {
            // Fallback when neither check below finds a joint: left curve extended to the right
            // plane, right curve unchanged.
            var extendPlane = rpPlane;
            try
            {
                // If this throws, extendedC stays null, and the caller's use of it ends in its own
                // catch.
                extendedC = leftC.ExtendCurveToPlane(extendPlane);
                extendedNextC = rightC;

                var oLeftC = leftC;
                // First choice keeps the left curve as is and extends the right curve to the left
                // plane.
                var oRightC = rightC.ExtendCurveToPlane(lpPlane);

                // Second choice extends both curves to the middle plane.
                var fLeftC = leftC.ExtendCurveToPlane(middlePlane);
                var fRightC = rightC.ExtendCurveToPlane(middlePlane);
                
                // A non-null connection point means the pair now shares an end.
                if (oLeftC.GetConnectionPoint(oRightC) != null)
                {
                    extendedC = oLeftC;
                    extendedNextC = oRightC;
                    extendPlane = lpPlane;
                }
                else if (fLeftC.GetConnectionPoint(fRightC) != null)
                {
                    extendedC = fLeftC;
                    extendedNextC = fRightC;
                    extendPlane = middlePlane;
                }
            }
            catch
            {
                // ignored
            }

            // An exception after a branch has changed the plane returns that plane; otherwise the
            // right plane is returned.
            return extendPlane;
        }

        /// <summary>
        /// Finds which end of each wall's location curve faces the other wall. Wall1 becomes
        /// MainWall and wall2 ConnectedWall. Returns null if the nearest points cannot be found or
        /// anything throws.
        /// </summary>
        public static ConnectedWallsEndsInfo GetNearestToEndPointsOfProfilesLocationCurves(WallInfo wallInfo1, WallInfo wallInfo2)
        {
            ConnectedWallsEndsInfo result = null;
            try
            {
                // Start and end points of both location curves; the nearest pair has one point
                // from each list.
                var lp1Sp = CurveUtils.GetEndPoint(wallInfo1.WallProfile.ProfileCurve, 0);
                var lp1Ep = CurveUtils.GetEndPoint(wallInfo1.WallProfile.ProfileCurve, 1);
                var lp2Sp = CurveUtils.GetEndPoint(wallInfo2.WallProfile.ProfileCurve, 0);
                var lp2Ep = CurveUtils.GetEndPoint(wallInfo2.WallProfile.ProfileCurve, 1);

                // A null result makes Any throw, and the catch then returns null.
                var nearestPoints = PointUtils.GetNearestTwoPoints(new List<XYZ> { lp1Sp, lp1Ep }, new List<XYZ> { lp2Sp, lp2Ep });

                // Matching uses a tolerance: start points are checked first and the end point is
                // taken otherwise, so the end index is 0 for start and 1 for end.
                var profile1Site = nearestPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(lp1Sp)) ? lp1Sp : lp1Ep;
                var profile1End = nearestPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(lp1Sp)) ? 0 : 1;

                var profile2Site = nearestPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(lp2Sp)) ? lp2Sp : lp2Ep;
                var profile2End = nearestPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(lp2Sp)) ? 0 : 1;

                // The 0 or 1 index is cast straight to WallEndType, and RemoveTooths reads Start
                // as end point 0.
                result = new ConnectedWallsEndsInfo
                {
                    MainWall = new WallEndInfo
                    {
                        Wi = wallInfo1,
                        End = (WallUtils.WallEndType)profile1End,
                        EndPoint = profile1Site
                    },
                    ConnectedWall = new WallEndInfo
                    {
                        Wi = wallInfo2,
                        End = (WallUtils.WallEndType)profile2End,
                        EndPoint = profile2Site
                    }
                };
            }
            catch
            {
                // ignored
            }

            // Null on any failure above.
            return result;
        }
    }
}
