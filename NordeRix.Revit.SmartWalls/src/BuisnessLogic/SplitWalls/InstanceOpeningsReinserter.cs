/*
 * Puts the openings of a wall that has been split back into the wall pieces that replaced it. For
 * each recorded opening, Reinsert finds the pieces whose bounding boxes meet the opening's
 * outline. With one piece, the opening is inserted straight into it. With several, the code builds
 * aligned sort curves and end planes, groups the pieces by base elevation and picks a host. It
 * then lowers, shifts and geometry-joins the pieces for a while so one instance can span them.
 * Void cuts, the location point and the parameters are restored next, and once every opening is
 * handled the joins and shifts are undone.
 */
using Autodesk.Revit.DB;
using NordeRix.Revit.SmartWalls.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRix.CollectionExtensions;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Comparers;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Utilities;
using NordeRix.Utilities.Comparers;
using NordeRix.Utilities.Extensions;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls
{
    /// <summary>
    /// Holds only a document and a host list between calls. The join bookkeeping for each opening
    /// lives on the WallBasicInfo objects that are built fresh for each lookup.
    /// </summary>
    public class InstanceOpeningsReinserter
    {
        /// <summary>
        /// Gives access to the document and to RegenerateDocument, which the join and unjoin steps
        /// call after changing walls.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// When it holds any walls, LookupForIntersectingWalls searches only these; otherwise every
        /// wall in the document is a candidate.
        /// </summary>
        private List<Wall> _validHosts;

        public InstanceOpeningsReinserter(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// The caller's list object is stored, not copied, so later changes the caller makes to it
        /// show up in lookups.
        /// </summary>
        public void SetValidWallsForReinsert(List<Wall> validHosts)
        {
            _validHosts = validHosts;
        }

        /// <summary>
        /// Handles the openings one at a time. Pieces joined for one opening stay joined until all
        /// openings are placed, so each later insertion sees the earlier joins.
        /// </summary>
        public void Reinsert(WallInfo wallInfo, bool horizontalSplit = false)
        {
            // Each entry is one opening's list of joined pieces, kept so the joins and moves can
            // be reversed at the end or after a failure.
            var joinedGeometries = new List<List<WallBasicInfo>>();
            try
            {
                foreach (var instanceOpening in wallInfo.OriginalWallInfo.Inserts.Openings)
                {
                    //search in new created walls if there any one corresponds by x;y
                    var appropriateWalls = LookupForIntersectingWalls(instanceOpening);
                    // Openings with no intersecting piece are skipped and stay unrestored.
                    if (!CollectionUtils.IsNullOrEmptyIList(appropriateWalls))
                    {
                        // Starts as an identity translation, so windows and other non-door
                        // openings are inserted at their recorded position.
                        var insertTransform = Transform.CreateTranslation(XYZ.Zero);
                        if (appropriateWalls.Count == 1)
                        {
                            // The door category id is compared here and in
                            // DefineInsertionWall; only doors get a vertical offset. The offset is
                            // the distance from the piece's base plane to the door's location
                            // point, so a door 3.0 above the base gets a +3.0 Z translation.
                            if (instanceOpening.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors)
                            {
                                insertTransform = Transform.CreateTranslation(XYZ.BasisZ * (appropriateWalls[0].BaseP.DistanceTo(instanceOpening.LocationP)));
                            }

                            // On this single-piece path the original instance is not deleted
                            // first, unlike the multi-piece path.
                            var fi = wallInfo.OriginalWallInfo.ReinsertFamilyInstance(appropriateWalls[0].W, instanceOpening, insertTransform);
                            if (fi != null)
                            {
                                instanceOpening.RestoredFamilyInstance = fi;
                                instanceOpening.WasRestored = true;
                            }
                        }
                        else
                        {

                            // Must run before GroupWalls and DefineInsertionWall, which read the
                            // LcForSort, LcForSortOnBasePlane, LeftP and RightP values set here.
                            GenerateLocationCurvesForSorting(appropriateWalls);

                            var groupedWalls = GroupWalls(appropriateWalls);

                            // May replace insertTransform with a door offset. A null result leaves
                            // the opening unrestored, and nothing is joined for it.
                            var targetWallForInsertWithTransform = DefineInsertionWall(instanceOpening, groupedWalls, ref insertTransform);

                            if (targetWallForInsertWithTransform != null)
                            {
                                // The original instance is removed when it still exists, before
                                // the pieces are joined and the copy is inserted.
                                if (CollectorUtils.GetElement(_docH.Doc, instanceOpening.Id.IntOrLong()) != null)
                                {
                                    DocumentUtils.DeleteElement(_docH.Doc, instanceOpening.Id);
                                }
                                // appropriateWalls now holds the flattened, sorted pieces with
                                // their join records, which the cut step and the final unjoin rely
                                // on.
                                appropriateWalls = JoinWallsGeometry(wallInfo, groupedWalls);
                                var fi = wallInfo.OriginalWallInfo.ReinsertFamilyInstance(targetWallForInsertWithTransform.W, instanceOpening, insertTransform);
                                if (fi != null)
                                {
                                    instanceOpening.RestoredFamilyInstance = fi;
                                    instanceOpening.WasRestored = true;
                                }
                                // A separate list is stored for the unjoin pass that runs after
                                // all openings.
                                joinedGeometries.Add(appropriateWalls.Select(x => x).ToList());
                            }
                        }

                        if (instanceOpening.WasRestored)
                        {
                            // Only the multi-piece path can reach this with more than one piece,
                            // so openings with a single host get no extra cuts.
                            if (!CollectionUtils.IsNullOrEmptyIList(appropriateWalls) && appropriateWalls.Count > 1)
                            {
                                AddCutForInstanceOpening(instanceOpening.RestoredFamilyInstance, appropriateWalls);    
                            }

                            // Inserting with a transform can leave the instance away from its
                            // recorded point. It is moved back only when the two points differ.
                            if (instanceOpening.RestoredFamilyInstance?.GetLocationPointPoint() is XYZ p && !p.ArePointsEqual(instanceOpening.LocationP))
                            {
                                instanceOpening.RestoredFamilyInstance.SetLocationPoint(instanceOpening.LocationP);
                            }
                            instanceOpening.RestoreParameters(instanceOpening.RestoredFamilyInstance);
                        }
                    }
                }

                if (!CollectionUtils.IsNullOrEmptyIList(joinedGeometries))
                {
                    // The document is regenerated while the pieces are still joined. Only then are
                    // the joins, base offsets and shifts undone for every group.
                    _docH.RegenerateDocument();
                    joinedGeometries.ForEach(x => UnJoinWallsGeometry(wallInfo, x));
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("InstanceOpeningsReinserter openings restore unexpected error", ex);
                // Pieces already joined for earlier openings are put back as they were.
                joinedGeometries.ForEach(x => UnJoinWallsGeometry(wallInfo, x));
            }
        }

        /// <summary>
        /// Adds a void cut to every piece except the opening's own host, and only where
        /// CanCutVoids holds for that pair. Each failure is logged and the loop carries on with
        /// the next piece.
        /// </summary>
        private void AddCutForInstanceOpening(FamilyInstance fi, List<WallBasicInfo> appropriateWalls)
        {
            try
            {
                for (int i = 0; i < appropriateWalls.Count; i++)
                {
                    try
                    {
                        var host = appropriateWalls[i].W;
                        // The own-host check compares UniqueId, so the instance never gets a cut
                        // in the wall that hosts it.
                        if (fi.Host.UniqueId != host.UniqueId && host.CanCutVoids(fi))
                        {
                            try
                            {
                                InstanceVoidCutUtils.AddInstanceVoidCut(_docH.Doc, host, fi);
                            }
                            catch (Exception e)
                            {
                                FileLogigng.WriteLine(
                                    $"InstanceVoidCutUtils.AddInstanceVoidCut unexpected error for opening with Id - {fi.Id.IntOrLong()} and wall with Id - {appropriateWalls[i].W.Id.IntOrLong()}",
                                    e);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        FileLogigng.WriteLine("Unexpected error:", e);
                    }
                }
            }
            catch (Exception e)
            {
                FileLogigng.WriteLine("AddCutForInstanceOpening unexpected error", e);
            }
        }

        /// <summary>
        /// Splits the pieces into rows that share a base elevation, compared with
        /// DoubleEqualityComparer. Each row is ordered along the wall, so flattening the result
        /// runs start to end, row by row in grouping order.
        /// </summary>
        private List<List<WallBasicInfo>> GroupWalls(List<WallBasicInfo> appropriateWalls)
        {
            var groupedWalls = new List<List<WallBasicInfo>>();
            var basePlaneGroupedWalls = appropriateWalls.GroupBy(w => w.BaseP.Origin.Z, new DoubleEqualityComparer());
            foreach (var wallGroup in basePlaneGroupedWalls)
            {
                var wallGroupList = wallGroup.ToList();
                // Arcs are ordered around the first piece's arc centre, from its sort direction. A
                // row mixing arcs and lines falls to the straight ordering.
                if (wallGroupList.All(w => w.LC is Arc))
                {
                    var arc = wallGroupList[0].LcForSortOnBasePlane as Arc;
                    var centroidForSort = arc.Center;
                    var direction1 = wallGroupList[0].LcForSortOnBasePlane.Direction();
                    wallGroupList = wallGroupList.OrderBy(w => w.LcForSortOnBasePlane.EndPoint(0),
                        new XYZ_ByCentroidComparer(centroidForSort, XYZ.BasisZ, direction1)).ToList();

                }
                else
                {
                    // Straight rows are ordered by where each base-plane sort curve starts,
                    // measured along the first piece's location-line direction.
                    var direction1 = wallGroupList[0].LC.Direction();

                    wallGroupList = wallGroupList.OrderBy(w => w.LcForSortOnBasePlane.EndPoint(0),
                        new XYZ_ByDirectionComparer(direction1, false)).ToList();
                }
                groupedWalls.Add(wallGroupList);
            }

            return groupedWalls;
        }

        /// <summary>
        /// Gives every piece a sort curve running the same way, its projection on the Z=0 plane,
        /// and end planes: LeftP at the start and RightP at the end. JoinWallsGeometry uses these
        /// planes to find neighbours and measure gaps.
        /// </summary>
        private void GenerateLocationCurvesForSorting(List<WallBasicInfo> appropriateWalls)
        {
            // A plane through the origin with a Z normal. Projecting onto it drops elevation, so
            // pieces at different heights sort alike.
            var basePlane = XYZ.Zero.NewPlane(XYZ.BasisZ);
            // The arc path is taken only when every piece is an arc; otherwise all pieces are
            // treated as lines using the first piece's direction.
            if (appropriateWalls.All(w => w.LC is Arc))
            {
                var arc = appropriateWalls[0].LC as Arc;
                var centroidForSort = arc.Center;
                var direction1 = arc.Direction().Negate();
                var centerPlane = centroidForSort.NewPlane(XYZ.BasisZ);
                for (int i = 0; i < appropriateWalls.Count; i++)
                {
                    var lcDirection = appropriateWalls[i].LC.Direction();
                    // Projected onto a horizontal plane through the centre, so the three sample
                    // points can be ordered around the centre within that plane.
                    var tempCurve = centerPlane.Project(appropriateWalls[i].LC.Clone());
                    var ppp = new List<XYZ>()
                        {tempCurve.EndPoint(0), tempCurve.MiddlePoint(), tempCurve.EndPoint(1)};
                    ppp = ppp.OrderPointsByArcCentroid(centroidForSort, XYZ.BasisZ, direction1);
                    // If the vector from the first to the last ordered point does not match the
                    // curve's own direction, the curve runs the other way round the centre. It is
                    // then reversed so all pieces share one sense.
                    if (!(ppp[0].GetVector(ppp[2]).AreEqual(lcDirection)))
                    {
                        appropriateWalls[i].LcForSort = appropriateWalls[i].LC.Clone().CreateReversed();
                        appropriateWalls[i].LcForSortOnBasePlane = basePlane.Project(appropriateWalls[i].LcForSort);
                    }
                    else
                    {
                        appropriateWalls[i].LcForSort = appropriateWalls[i].LC.Clone();
                        appropriateWalls[i].LcForSortOnBasePlane = basePlane.Project(appropriateWalls[i].LcForSort);
                    }

                    appropriateWalls[i].LeftP =
                        PlaneUtils.GetPerpendicularPlaneOnArcInPoint(appropriateWalls[i].LcForSort as Arc,
                            appropriateWalls[i].LcForSort.EndPoint(0));
                    appropriateWalls[i].RightP =
                        PlaneUtils.GetPerpendicularPlaneOnArcInPoint(appropriateWalls[i].LcForSort as Arc,
                            appropriateWalls[i].LcForSort.EndPoint(1), false);
                }
            }
            else
            {
                var direction = appropriateWalls[0].LC.Direction();
                for (int i = 0; i < appropriateWalls.Count; i++)
                {
                    // Each clone is flipped as needed to run along the first piece's direction, so
                    // start and end mean the same side for every piece.
                    appropriateWalls[i].LcForSort =
                        appropriateWalls[i].LC.Clone().MakeCurveGoDirection(direction);
                    appropriateWalls[i].LcForSortOnBasePlane = basePlane.Project(appropriateWalls[i].LcForSort);
                    // Each normal points out of the piece. For direction +X and a piece from x=0
                    // to x=4, LeftP sits at x=0 with normal -X and RightP at x=4 with normal +X.
                    appropriateWalls[i].LeftP =
                        appropriateWalls[i].LcForSort.EndPoint(0).NewPlane(direction.Negate());
                    appropriateWalls[i].RightP = appropriateWalls[i].LcForSort.EndPoint(1).NewPlane(direction);
                }
            }
        }

        /// <summary>
        /// Picks the first piece, in grouped order, whose left-right and base-top boundaries both
        /// contain the opening's location point, falling back to the very first piece. For doors it
        /// also sets tr to a vertical translation.
        /// </summary>
        private WallBasicInfo DefineInsertionWall(OpeningInformation opening, List<List<WallBasicInfo>> groupedWalls,
            ref Transform tr)
        {
            WallBasicInfo res = null;
            try
            {
                var ordered = groupedWalls.SelectMany(x => x).ToList();
                res = ordered.Find(x => x.IsInLeftRightBoundaries(opening.LocationP) && x.IsInBaseTopBoundaries(opening.LocationP));
                
                if (opening.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors) // If it's door (after split it's possible for doors to have 2 'cut instance i.e. 1 has cut and 1 doesn't have cut')
                {
                    var appropriateWalls = ordered.FindAll(x =>
                        x.IsInLeftRightBoundaries(opening.LocationP) &&
                        x.IsInBaseTopBoundaries(opening.LocationP));

                    if (appropriateWalls.Count() > 1)
                    {
                        // Among several containing pieces, the one whose base plane gives the
                        // smallest signed distance to the door point wins. A tie keeps the earlier
                        // piece, since only a strictly smaller value replaces it. For example,
                        // distances 2.0 and 0.5 pick the second piece.
                        var distToPlaneWithRegardOfPlaneNormal = res.BaseP.DistanceToPlaneWithRegardOfPlaneNormal(opening.LocationP);
                        foreach (var aw in appropriateWalls)
                        {
                            var tempDist = aw.BaseP.DistanceToPlaneWithRegardOfPlaneNormal(opening.LocationP);
                            if (tempDist < distToPlaneWithRegardOfPlaneNormal)
                            {
                                distToPlaneWithRegardOfPlaneNormal = tempDist;
                                res = aw;
                            }
                        }
                    }
                }
                
                if (res == null) //try to find anything if there is no suitable wall
                {
                    // Fallback when no piece contains the point. groupedWalls is not empty here,
                    // because the caller reaches this only with two or more pieces.
                    res = groupedWalls[0][0];
                }

                if (res != null)
                {
                    if (opening.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors)
                    {
                        // The signed distance becomes its magnitude, so a door point 1.2 below the
                        // base plane gives a +1.2 Z translation, the same as one 1.2 above it.
                        var norm = res.BaseP.DistanceToPlaneWithRegardOfPlaneNormal(opening.LocationP);
                        if (norm.IsLessAndNotEqual(0))
                        {
                            norm *= -1;
                        }

                        tr = Transform.CreateTranslation(XYZ.BasisZ * norm);

                    }
                }
            }
            catch (Exception e)
            {
                FileLogigng.WriteLine("InstanceOpeningsReinserter opening DefineInsertionWall unexpected error", e);
            }

            // After a logged exception, whatever piece had been chosen so far is returned,
            // possibly null, and tr may be unchanged.
            return res;
        }

        /// <summary>
        /// For each piece, finds the nearest other piece below its base and the nearest one on its
        /// left side. It closes the gap to each and joins their geometry, recording every change in
        /// JoinInfo so UnJoinWallsGeometry can reverse it. The flattened list is returned even
        /// after a logged failure.
        /// </summary>
        private List<WallBasicInfo> JoinWallsGeometry(WallInfo wallInfo, List<List<WallBasicInfo>> groupedWalls)
        {
            var ordered = groupedWalls.SelectMany(x => x).ToList();
            try
            {
                foreach (var wallForSort in ordered)
                {
                    // JOIN BASE 
                    var nearestWalls = ordered.FindAll(x =>
                        !(x.W.UniqueId == wallForSort.W.UniqueId) && x.TopP.Origin.IsPointOnPlaneOrInFront(
                            wallForSort.BaseP, 0.017));
                    if (!CollectionUtils.IsNullOrEmptyIList(nearestWalls))
                    {
                        var nearest = nearestWalls.OrderBy(x => x.TopP.DistanceTo(wallForSort.BaseP)).FirstOrDefault();
                        // The base offset is lowered by the gap, then BaseGap is kept as a
                        // positive value for UnJoin to add back. For example, a gap of 0.5 takes
                        // an offset of 2.0 to 1.5 and stores 0.5.
                        wallForSort.JoinInfo.BaseGap = wallForSort.BaseP.DistanceTo(nearest.TopP) * -1;
                        wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[wallForSort.W] = (double)wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[wallForSort.W] + wallForSort.JoinInfo.BaseGap;
                        wallForSort.JoinInfo.BaseGap *= -1;
                        // JoinedWithWalls stops the same pair being joined twice and lists what
                        // UnJoin must unjoin. It is added to before the join is tried, so a failed
                        // join is still unjoined later.
                        if (wallForSort.JoinInfo.JoinedWithWalls.All(x => x.UniqueId != nearest.W.UniqueId))
                        {
                            wallForSort.JoinInfo.JoinedWithWalls.Add(nearest.W);
                            try
                            {
                                JoinGeometryUtils.JoinGeometry(_docH.Doc, wallForSort.W, nearest.W);
                            }
                            catch (Exception e)
                            {
                                FileLogigng.WriteLine("Unexpected error:", e);
                            }
                        }
                    }

                    // JOIN LEFT
                    nearestWalls = ordered.FindAll(x =>
                        !(x.W.UniqueId == wallForSort.W.UniqueId) && x.RightP.Origin.IsPointOnPlaneOrInFront(
                            wallForSort.LeftP, 0.017));
                    if (!CollectionUtils.IsNullOrEmptyIList(nearestWalls))
                    {
                        // The left neighbour is the candidate whose right end plane origin lies on
                        // or in front of this piece's left plane, within 0.017, and is nearest to
                        // it.
                        var nearest = nearestWalls.OrderBy(x => x.RightP.DistanceTo(wallForSort.LeftP)).FirstOrDefault();
                        wallForSort.JoinInfo.LeftDist = nearest.RightP.DistanceTo(wallForSort.LeftP);
                        // A zero gap needs only the geometry join below. A non-zero gap is closed
                        // first by moving toward the neighbour along LeftP's outward normal.
                        if (!wallForSort.JoinInfo.LeftDist.IsDoubleEqual(0))
                        {
                            wallForSort.JoinInfo.End = LocationCurveEnum.Start;
                            wallForSort.JoinInfo.MoveDir = wallForSort.LeftP.Normal;
                            // End joins are turned off, and flagged, only where they were allowed,
                            // so UnJoin restores just the ends changed here.
                            if (wallForSort.StartIsAllowedJoin)
                            {
                                wallForSort.W.DisallowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.Start);
                                wallForSort.JoinInfo.JoinChangedAtSp = true;
                            }

                            if (wallForSort.EndIsAllowedJoin)
                            {
                                wallForSort.W.DisallowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.End);
                                wallForSort.JoinInfo.JoinChangedAtEp = true;
                            }

                            if (wallForSort.JoinInfo.JoinChangedAtSp || wallForSort.JoinInfo.JoinChangedAtEp)
                            {
                                // Regenerates after the join change, so the move or lengthening
                                // below acts on a wall whose end joins are already released.
                                _docH.RegenerateDocument();
                            }

                            // Arc pieces are lengthened at their start by the gap. Straight pieces
                            // are shifted whole by the gap and keep their length.
                            if (wallForSort.LC is Arc)
                            {
                                wallForSort.W.MakeWallLonger(wallForSort.JoinInfo.End, wallForSort.JoinInfo.LeftDist);
                            }
                            else
                            {
                                wallForSort.W.MoveElement(
                                    wallForSort.JoinInfo.MoveDir * wallForSort.JoinInfo.LeftDist);
                            }
                        }

                        if (wallForSort.JoinInfo.JoinedWithWalls.All(x => x.UniqueId != nearest.W.UniqueId))
                        {
                            wallForSort.JoinInfo.JoinedWithWalls.Add(nearest.W);
                            try
                            {
                                JoinGeometryUtils.JoinGeometry(_docH.Doc, wallForSort.W, nearest.W);
                            }
                            catch (Exception e)
                            {
                                FileLogigng.WriteLine("Unexpected error:", e);
                            }
                        }
                    }
                }

                // One regeneration after all pieces, so the joins are in place before the opening
                // is inserted.
                _docH.RegenerateDocument();
            }
            catch (Exception e)
            {
                FileLogigng.WriteLine("InstanceOpeningsReinserter JoinWallsGeometry unexpected error", e);
            }
            
            return ordered;
        }

        /// <summary>
        /// Reverses JoinWallsGeometry for one group. Every recorded geometry join is removed first;
        /// then base offsets, left shifts or lengthening, and end-join settings are restored. The
        /// document is regenerated once at the end.
        /// </summary>
        private void UnJoinWallsGeometry(WallInfo wallInfo, List<WallBasicInfo> appropriateWalls)
        {
            try
            {
                foreach (var wallForSort in appropriateWalls)
                {
                    if (!CollectionUtils.IsNullOrEmptyIList(wallForSort.JoinInfo.JoinedWithWalls))
                    {
                        foreach (var joinedWall in wallForSort.JoinInfo.JoinedWithWalls)
                        {
                            try
                            {
                                JoinGeometryUtils.UnjoinGeometry(_docH.Doc, wallForSort.W, joinedWall);
                            }
                            catch (Exception e)
                            {
                                FileLogigng.WriteLine("Unexpected error:", e);
                            }
                        }
                    }
                }

                foreach (var wallForSort in appropriateWalls)
                {
                    // UNJOIN BASE
                    if (!wallForSort.JoinInfo.BaseGap.IsDoubleEqual(0))
                    {
                        // Adds back the positive BaseGap stored by the join, returning the base
                        // offset to its earlier value.
                        wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[wallForSort.W] = (double)wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[wallForSort.W] + wallForSort.JoinInfo.BaseGap;
                    }

                    // UNJOIN LEFT
                    if (wallForSort.JoinInfo.MoveDir != null)
                    {
                        // MoveDir is set only when the left gap was non-zero. Straight pieces are
                        // moved back the same distance the opposite way, and arcs are shortened at
                        // the start by the amount they were lengthened.
                        if (!wallForSort.JoinInfo.LeftDist.IsDoubleEqual(0))
                        {
                            if (wallForSort.LC is Arc)
                            {
                                wallForSort.W.MakeWallShorter(wallForSort.JoinInfo.End,
                                    wallForSort.JoinInfo.LeftDist);
                            }
                            else
                            {
                                wallForSort.W.MoveElement(
                                    wallForSort.JoinInfo.MoveDir.Negate() * wallForSort.JoinInfo.LeftDist);
                            }
                        }

                        if (wallForSort.JoinInfo.JoinChangedAtSp)
                        {
                            // The saved original allow-join state is passed back, so an end
                            // returns to how it was, not simply to allowed.
                            wallForSort.W.AllowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.Start, wallForSort.StartIsAllowedJoin);
                        }

                        if (wallForSort.JoinInfo.JoinChangedAtEp)
                        {
                            wallForSort.W.AllowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.End, wallForSort.EndIsAllowedJoin);
                        }
                    }
                }

                _docH.RegenerateDocument();
            }
            catch (Exception e)
            {
                FileLogigng.WriteLine("InstanceOpeningsReinserter UnJoinWallsGeometry unexpected error", e);
            }
        }

        /// <summary>
        /// Collects walls whose bounding boxes intersect the opening's outline, limited to
        /// _validHosts when it has any. Each wall is wrapped in a new WallBasicInfo, so join
        /// records start fresh for each opening. After a logged failure, the list holds whatever
        /// was added before it.
        /// </summary>
        private List<WallBasicInfo> LookupForIntersectingWalls(OpeningInformation opening)
        {
            var res = new List<WallBasicInfo>();
            try
            {
                var filter = new BoundingBoxIntersectsFilter(opening.BoundingBoxOutline);
                var intersectedWalls = (_validHosts.IsNotEmpty()
                        ? new FilteredElementCollector(_docH.Doc, _validHosts.Select(x => x.Id).ToList())
                        : new FilteredElementCollector(_docH.Doc))
                    .OfCategory(BuiltInCategory.OST_Walls).WherePasses(filter).ToList();

                if (!CollectionUtils.IsNullOrEmptyIList(intersectedWalls))
                {
                    foreach (var wall in intersectedWalls)
                    {
                        res.Add(new WallBasicInfo(wall as Wall));
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }

            return res;
        }
    }
}
