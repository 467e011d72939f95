/*
 * Recreates the openings and hosted family instances of a wall on the pieces left by a vertical
 * split. RestoreInserts handles system openings first and hosted instances second. It gathers
 * RestoredFamilyInstance records, and each stage logs and swallows its own exceptions, so partial
 * results still come back. An opening inside one piece is recreated whole. An opening that crosses
 * piece boundaries is cut into per-piece openings, ordered along its horizontal direction.
 * AddVoidCuts later takes those records and cuts the other pieces an opening touches. All new
 * elements go into the document held by the shared DocumentContainer.
 */
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.Extentions.ExplodeWall;
using System;
using System.Collections.Generic;
using NordeRix.ElementUtils;
using NordeRix.Utilities.Extensions;
using NordeRix.Utilities.Extensions.Internal;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.Geometry.Extensions;
using NordeRix.Geometry.Comparers;
using NordeRix.Utilities;
using System.Linq;
using NordeRix.Geometry.Primitives;
using NordeRix.CompoundStructureExtensions;
using NordeRix.Geometry.Extensions.Internal;
using NordeRix.GlobalConstants.Geometry.General.Line;
using NordeRix.GeometryAnalyzer;
using Autodesk.Revit.DB.Structure;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls.WallSplitResultExtentions;


namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls
{
	public class VerticallySplitedWallInsertsRestorer : IWallInsertsRestorer
    {
        private DocumentContainer _docH;

		public VerticallySplitedWallInsertsRestorer(DocumentContainer docH)
            => _docH = docH;

		/// <summary>
		/// The order matters only for the returned list: opening records come before
		/// hosted-instance records. A failure in either stage leaves the records gathered so far in
		/// place.
		/// </summary>
		public List<RestoredFamilyInstance> RestoreInserts(WallInfo wallInfo, List<WallSplitResult> splits)
        {
            List<RestoredFamilyInstance> reinsertedElementsInfo = new List<RestoredFamilyInstance>();
            try
            {
                reinsertedElementsInfo.AddRange(RestoreSystemsOpenings(wallInfo, splits));
                reinsertedElementsInfo.AddRange(RestoreFamilyInstanceHostedElements(wallInfo, splits));
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("RestoreInserts unexpected error", ex);
            }
            return reinsertedElementsInfo;
        }

        private List<RestoredFamilyInstance> RestoreSystemsOpenings(WallInfo wallInfo, List<WallSplitResult> splits)
        {
            List<RestoredFamilyInstance> reinsertedElementsInfo = new List<RestoredFamilyInstance>();
            try
            {
                // A null or empty opening list skips the stage and returns an empty list.
                if (!CollectionUtils.IsNullOrEmptyIList(wallInfo.OriginalWallInfo.Inserts.SystemOpenings))
                {
                    foreach (SystemOpeningInformation systemOpeningInfo in wallInfo.OriginalWallInfo.Inserts.SystemOpenings)
                    {
                        // Each opening has its own try, so one failing opening is logged and the
                        // loop moves on to the next.
                        try
                        {

                            // The two corners are ordered with respect to BasisZ, and points[0]
                            // then serves as min and points[1] as max for all later tests.
                            List<XYZ> points = new List<XYZ> { systemOpeningInfo.Min, systemOpeningInfo.Max }.OrderPoints(XYZ.BasisZ);
                            XYZ min = points[0];
                            XYZ max = points[1];
							WallSplitResult left = splits.Find(x => x.IsInLeftRightBoundaries(min));
                            WallSplitResult right = splits.Find(x => x.IsInLeftRightBoundaries(max));
                            // Both corners fall inside the same piece, so one opening spanning min
                            // to max is made on that wall. This path sets WasRestored but adds no
                            // record to the returned list, so AddVoidCuts never sees such an
                            // opening.
                            if (left != null && right != null && left.W.UniqueId == right.W.UniqueId)
                            {
                                Opening opening = _docH.Doc.Create.NewOpening(left.W, min, max);
                                if (opening != null)
                                {
                                    systemOpeningInfo.RestoreParameters(opening);
                                    systemOpeningInfo.WasRestored = true;
                                }
                            }
                            else
                            {
                                //willover wall end(left or right)
                                Curve hitTestLine = PointExtensions.NewLine(min, max, true);
                                // A piece counts as a hit when either of its boundary planes meets
                                // the min-to-max line, meaning the opening crosses that piece's
                                // end.
                                List<WallSplitResult> hitResults = splits.FindAll(x => x.LeftP.Intersect(hitTestLine, false) != null || x.RightP.Intersect(hitTestLine, false) != null);
                                if (!CollectionUtils.IsNullOrEmptyIList(hitResults))
                                {
									// The target keeps min's Z, so dir is the horizontal run of
									// the opening. For example, min (0,0,0) and max (4,0,3) give a
									// direction along +X.
									XYZ dir = VectorExtentions.GetVector(min, new XYZ(max.X, max.Y, min.Z));
                                    // Hit pieces are sorted by left-plane origin along dir. Index
                                    // 0 is then the piece nearest min and the last index the piece
                                    // nearest max.
                                    hitResults = hitResults.OrderBy<WallSplitResult, XYZ>(x => x.LeftP.Origin,
                                        new XYZ_ByDirectionComparer(dir)).ToList();
                                    for (int i = 0; i < hitResults.Count; i++)
                                    {
                                        try
                                        {
                                            WallSplitResult splitResult = hitResults[i];
                                            // The piece's two planes are ordered along dir too, so
                                            // currP is the boundary nearer min and nextP the one
                                            // nearer max, whichever of LeftP or RightP that is.
                                            List<Plane> pLocations = new List<Plane> { splitResult.LeftP, splitResult.RightP }.
                                                OrderBy(x => x.Origin, new XYZ_ByDirectionComparer(dir)).ToList();
                                            Plane currP = pLocations[0];
                                            Plane nextP = pLocations[1];
											XYZ nx = min.GetOnPlane(currP);
                                            // Only the first piece keeps the real start corner.
                                            // Later pieces start at min carried onto their near
                                            // boundary. Example: boundaries at x=2 and x=5, with
                                            // min x=1 and max x=7, give the spans 1..2, 2..5 and
                                            // 5..7.
                                            if (i == 0)
                                            {
                                                nx = min;
                                            }
											XYZ nm = max.GetOnPlane(nextP);
                                            // Only the last piece keeps the real end corner.
                                            // Earlier pieces stop at max carried onto their far
                                            // boundary.
                                            if (i == hitResults.Count - 1)
                                            {
                                                nm = max;
                                            }
                                            Opening opening = _docH.Doc.Create.NewOpening(splitResult.W, nx, nm);
                                            if (opening != null)
                                            {
                                                systemOpeningInfo.WasRestored = true;
                                                // Each sub-opening record carries the full sorted
                                                // hit list as its intersecting splits, with its own
                                                // piece as host.
                                                reinsertedElementsInfo.Add(new RestoredFamilyInstance(opening, splitResult.W, hitResults, systemOpeningInfo));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            FileLogigng.WriteLine("Unexpected error:", ex);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            FileLogigng.WriteLine("RestoreSystemsOpening unexpected error", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("RestoreInserts unexpected error", ex);
            }
            return reinsertedElementsInfo;
        }

        private List<RestoredFamilyInstance> RestoreFamilyInstanceHostedElements(WallInfo wallInfo, List<WallSplitResult> splits)
        {
            List<RestoredFamilyInstance> reinsertedElementsInfo = new List<RestoredFamilyInstance>();
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(wallInfo.OriginalWallInfo.Inserts.HostedElements))
                {
                    foreach (HostedElementInformation instanceInfo in wallInfo.OriginalWallInfo.Inserts.HostedElements)
                    {
                        // Skips instances already flagged as restored, so they are not inserted
                        // twice.
                        if (!instanceInfo.WasRestored)
                        {
                            // A translation by the zero vector is the identity transform, so the
                            // instance is reinserted at its recorded coordinates.
                            Transform moveToZeroCoords = Transform.CreateTranslation(XYZ.Zero);
                            // The host piece is the first split whose left/right boundaries
                            // contain the instance's stored location point. Without a match,
                            // nothing is inserted.
                            WallSplitResult foundResult = splits.Find(x => x.IsInLeftRightBoundaries(instanceInfo.LocationP));
                            if (foundResult != null)
                            {
                                FamilyInstance fi = wallInfo.OriginalWallInfo.ReinsertFamilyInstance(foundResult.W, instanceInfo, moveToZeroCoords, true, true);
                                if (fi != null)
                                {
                                    try
                                    {
                                        LocationPoint lp = instanceInfo.RestoredFamilyInstance.GetLocationPoint();
                                        // After reinsertion, the location point is compared with
                                        // the stored point and reset to it when they differ.
                                        if (lp != null && !lp.Point.AreEqual(instanceInfo.LocationP))
                                        {
                                            lp.Point = instanceInfo.LocationP;
                                        }
                                        // The record lists only the one host piece. Its
                                        // intersecting-splits list therefore has one entry, which
                                        // is the host itself, so AddCutForInstanceOpening adds no
                                        // cut for it.
                                        reinsertedElementsInfo.Add(new RestoredFamilyInstance(fi, foundResult.W, new List<WallSplitResult> { foundResult }, instanceInfo));
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("RestoreFamilyInstanceHostedElements unexpected error", ex);
            }
            return reinsertedElementsInfo;
        }

        /// <summary>
        /// Expects the records returned by RestoreInserts. Only records that have opening info and
        /// at least one intersecting split are passed on for cutting.
        /// </summary>
        public void AddVoidCuts(List<RestoredFamilyInstance> restoredInserts)
		{
			try
			{
                foreach (RestoredFamilyInstance restoredInsert in restoredInserts)
                {
                    if (restoredInsert.OpeningInfo != null &&
                        !CollectionUtils.IsNullOrEmptyIList(restoredInsert.IntersectingSplits))
                    {
                        AddCutForInstanceOpening(restoredInsert);
                    }
                }
            }
			catch (Exception ex)
			{
                FileLogigng.WriteLine("AddVoidCuts unexpected error", ex);
            }
        }

		private void AddCutForInstanceOpening(RestoredFamilyInstance restoredInsert)
		{
			try
			{
                // Each piece has its own try, so a failed cut on one piece is logged without
                // stopping the cuts on the rest.
                for (int k = 0; k < restoredInsert.IntersectingSplits.Count; k++)
                {
                    try
                    {
                        WallSplitResult splitResult = restoredInsert.IntersectingSplits[k];
                        // The host piece already holds the opening, so it is skipped. The other
                        // pieces are cut only when the CanCutVoids check returns true for that
                        // pair.
                        if (splitResult.W.UniqueId != restoredInsert.Host.UniqueId &&
                            ElementUtils.BeamUtils.CanCutVoids(splitResult.W, restoredInsert.E))
                        {
                            try
                            {
                                // Adds a void cut of the opening element into this piece. Failures
                                // are logged with both element ids.
                                InstanceVoidCutUtils.AddInstanceVoidCut(_docH.Doc, splitResult.W, restoredInsert.E);
                            }
                            catch (Exception ex)
                            {
                                FileLogigng.WriteLine($"InstanceVoidCutUtils.AddInstanceVoidCut unexpected error for opening with Id - {restoredInsert.E.Id.IntOrLong()} and wall with Id - {splitResult.W.Id.IntOrLong()}", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        FileLogigng.WriteLine("Unexpected error:", ex);
                    }
                }
            }
			catch (Exception ex)
			{
                FileLogigng.WriteLine("AddCutForInstanceOpening unexpected error", ex);
            }
        }

		/// <summary>
		/// Joins each pair of neighbouring pieces in list order and returns what is needed to undo
		/// each join. UnJoinWallsGeometryToCutOpening reverses the operations from this list.
		/// </summary>
		private List<WallGeometryJoinTmpInfo> JoinWallsGeometryToCutOpening(WallInfo wallInfo, List<WallSplitResult> intersectingSplits)
		{
            List<WallGeometryJoinTmpInfo> joinedWallsInfo = new List<WallGeometryJoinTmpInfo>();
            try
            {
                for(int i = 0; i < intersectingSplits.Count - 1; i++)
                {
                    Wall currW = intersectingSplits[i].W;
                    Wall nextW = intersectingSplits[i + 1].W;
                    // The original join permissions at both ends of both walls are captured before
                    // anything changes, so the undo step can put them back exactly.
                    bool w1IsJoinAllowedAtSp = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(currW, 0);
                    bool w1IsJoinAllowedAtEp = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(currW, 1);
                    bool w2IsJoinAllowedAtSp = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(nextW, 0);
                    bool w2IsJoinAllowedAtEp = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(nextW, 1);
                    Curve w1Lc = currW.GetLocationCurveCurveAsCopy();
                    Curve w2Lc = nextW.GetLocationCurveCurveAsCopy();
                    XYZ w1_sp = CurveUtils.GetEndPoint(w1Lc, 0);
                    XYZ w1_ep = CurveUtils.GetEndPoint(w1Lc, 1);
                    XYZ w2_sp = CurveUtils.GetEndPoint(w2Lc, 0);
                    XYZ w2_ep = CurveUtils.GetEndPoint(w2Lc, 1);
                    // Picks the closest pair of endpoints between the two location curves. These
                    // are the ends that face each other.
                    List<XYZ> joinPoints = PointUtils.GetNearestTwoPoints(new List<XYZ> { w1_sp, w1_ep }, new List<XYZ> { w2_sp, w2_ep });
                    if(joinPoints?.Count == 2) 
                    {
                        double distW1W2 = joinPoints[0].DistanceTo(joinPoints[1]);
                        XYZ nearestPw1 = joinPoints[0];
                        XYZ nearestPw2 = joinPoints[1];
                        // The end index is 0 when the nearest point is the curve start and 1
                        // otherwise. It is later cast to the end type for allowing or disallowing
                        // joins at that end.
                        int w1End = (!nearestPw1.ArePointsEqual(w1_sp) ? 1 : 0);
                        int w2End = (!nearestPw2.ArePointsEqual(w2_sp) ? 1 : 0);
                        XYZ moveDir = VectorExtentions.GetVector(nearestPw2, nearestPw1);
                        // With a gap between the walls, all joins on both walls are disallowed and
                        // the document is regenerated before nextW is moved by moveDir scaled by
                        // the gap, so no joins form during the move.
                        if (!distW1W2.IsDoubleEqual(0))
                        {
                            currW.DisallowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.Start);
                            currW.DisallowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.End);
                            nextW.DisallowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.Start);
                            nextW.DisallowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.End);
                            _docH.RegenerateDocument();
                            nextW.MoveElement(moveDir * distW1W2, true);
                        }
                        // Joins are then allowed only at the two facing ends.
                        currW.AllowWallJoinAtEnd((NordeRix.ElementUtils.WallUtils.WallEndType)w1End);
                        nextW.AllowWallJoinAtEnd((NordeRix.ElementUtils.WallUtils.WallEndType)w2End);        
                        joinedWallsInfo.Add(new WallGeometryJoinTmpInfo()
                        {
                            W1 = currW,
                            W2 = nextW,
                            Lc1 = w1Lc,
                            Lc2 = w2Lc,
                            W1IsJoinAllowedAtSp = w1IsJoinAllowedAtSp,
                            W1IsJoinAllowedAtEp = w1IsJoinAllowedAtEp,
                            W2IsJoinAllowedAtSp = w2IsJoinAllowedAtSp,
                            W2IsJoinAllowedAtEp = w2IsJoinAllowedAtEp,
                            Dist = distW1W2,
                            MoveDir = moveDir,
                            W1End = w1End,
                            W2End = w2End
                        });                        
                    }                    
                }
                // A single regenerate after all pairs lets the joins resolve.
                _docH.RegenerateDocument();
            }
			catch (Exception ex)
			{
                FileLogigng.WriteLine("JoinWallsGeometryToCutOpening unexpected error", ex);
            }
            return joinedWallsInfo;
        }

		/// <summary>
		/// Undoes each pair in turn. The facing ends are disallowed and regenerated first, so W2
		/// can move back by the negated offset without rejoining. The captured start and end
		/// permissions are then restored on both walls.
		/// </summary>
		private void UnJoinWallsGeometryToCutOpening(List<WallGeometryJoinTmpInfo> joinedWalls)
		{
			try
			{
                foreach (WallGeometryJoinTmpInfo joinInfo in joinedWalls)
                {
                    joinInfo.W1.DisallowWallJoinAtEnd((NordeRix.ElementUtils.WallUtils.WallEndType)joinInfo.W1End);
                    joinInfo.W2.DisallowWallJoinAtEnd((NordeRix.ElementUtils.WallUtils.WallEndType)joinInfo.W2End);
                    _docH.RegenerateDocument();
                    // The move is reversed only when the join step moved the wall, meaning the
                    // recorded gap was nonzero.
                    if (!joinInfo.Dist.IsDoubleEqual(0))
                    {
                        joinInfo.W2.MoveElement(joinInfo.MoveDir.Negate() * joinInfo.Dist, true);
                    }
                    joinInfo.W1.AllowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.Start, joinInfo.W1IsJoinAllowedAtSp);
                    joinInfo.W1.AllowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.End, joinInfo.W1IsJoinAllowedAtEp);
                    joinInfo.W2.AllowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.Start, joinInfo.W2IsJoinAllowedAtSp);
                    joinInfo.W2.AllowWallJoinAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType.End, joinInfo.W2IsJoinAllowedAtEp);
				}
                _docH.RegenerateDocument();
			}
			catch (Exception ex)
			{
                FileLogigng.WriteLine("JoinWallsGeometryToCutOpening unexpected error", ex);
            }
        }

		/// <summary>
		/// Finds walls, other than the split pieces, whose bounding boxes meet the outline and
		/// whose unbounded location curves overlap the unbounded new location curve of the first
		/// split. Each match is wrapped as a WallSplitResult for opening reinsertion. Any exception
		/// returns whatever was gathered so far.
		/// </summary>
		private List<WallSplitResult> LookupForIntersectingWalls(Outline boundingBoxOutline, List<WallSplitResult> splits)
		{
			List<WallSplitResult> result = new List<WallSplitResult>();
			try
			{
                BoundingBoxIntersectsFilter boundingBoxIntersectsFilter = new BoundingBoxIntersectsFilter(boundingBoxOutline);
				// Pieces are excluded by id, so only other walls in the box are returned.
				List<Element> splittedWalls = (from e in 
					new FilteredElementCollector(_docH.Doc)
					.OfCategory(BuiltInCategory.OST_Walls)
					.Excluding(splits.Select(x => x.W.Id).ToList())
					.WherePasses(boundingBoxIntersectsFilter) select e).ToList();
				if (!CollectionUtils.IsNullOrEmptyIList(splittedWalls))
				{
					// Unbounded copies are compared, so curves on the same line or circle count as
					// overlapping even when their segments do not meet.
					Curve insertCurveZeroZ = splits[0].SplitInfo.NewLC.Clone();
					insertCurveZeroZ.MakeUnbound();
					Curve splitWallLC_ZeroZ;
					foreach (Element w in splittedWalls)
					{
						Curve splitCurve = w.GetLocationCurveCurveAsCopy();
						splitWallLC_ZeroZ = splitCurve.Clone();
						splitWallLC_ZeroZ.MakeUnbound();
						if (insertCurveZeroZ.Intersect(splitWallLC_ZeroZ) == SetComparisonResult.Overlap)
						{
							WallSplitInfo splitInfo = new WallSplitInfo()
							{
								NewLC = splitCurve,
								PreSplitInfo = new PreSplitInfo()
							};
							WallSplitResult wsr = new WallSplitResult(w as Wall, splitInfo)
							{
								AdditionalType = WallSplitInfoAdditionalType.IntersectingOpeningForReinsertVertical
							};                            
							// For an arc, the boundary planes are perpendicular to the arc at each
							// endpoint. For a line, the planes sit at the endpoints with normals
							// pointing outward: the reversed direction at the start and the
							// direction at the end.
							if (splitCurve is Arc)
							{
								wsr.LeftP = (splitCurve as Arc).GetPerpendicularPlaneOnArcInPoint(splitCurve.EndPoint(0), false);
								wsr.RightP = (splitCurve as Arc).GetPerpendicularPlaneOnArcInPoint(splitCurve.EndPoint(1), false);
							}
							else
							{
								wsr.LeftP = splitCurve.EndPoint(0).NewPlane(splitCurve.Direction().Negate());
								wsr.RightP = splitCurve.EndPoint(1).NewPlane(splitCurve.Direction());
							}
							result.Add(wsr);
						}
					}
				}
			}
			catch (Exception)
			{}
			return result;
		}
    }
}
