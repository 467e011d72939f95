/*
 * Recreates the openings and hosted family instances of a wall that has been split horizontally
 * into stacked pieces, placing each insert on the piece or pieces whose base-top band holds it.
 * RestoreInserts handles system openings first and then hosted family instances, joining their
 * records into one list. Each record keeps the piece that hosts the insert and the pieces it
 * spans. A later call to AddVoidCuts takes those records and lets the other spanned pieces be cut
 * by the insert. Errors are logged per item and the loops go on, so a partial list can come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.SplitBusinessLogic;
using NordeRix.Utilities;
using NordeRix.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls
{
	/// <summary>
	/// Holds only the document container; the wall data and split pieces arrive as arguments on
	/// each call.
	/// </summary>
	public class HorizontallySplitedWallInsertsRestorer : IWallInsertsRestorer
	{
		private DocumentContainer _docH;

		public HorizontallySplitedWallInsertsRestorer(DocumentContainer docH)
		{
			_docH = docH;
		}

		/// <summary>
		/// Openings run before family instances, and the two result lists are appended in that
		/// order; any exception that escapes either step is logged and the list built so far is
		/// returned.
		/// </summary>
		public List<RestoredFamilyInstance> RestoreInserts(WallInfo wallInfo, List<WallSplitResult> splits)
		{
			List<RestoredFamilyInstance> inserts = new List<RestoredFamilyInstance>();
			try
			{
				inserts.AddRange(RestoreSystemsOpenings(wallInfo, splits));
				inserts.AddRange(RestoreFamilyInstanceHostedElements(wallInfo, splits));
			}
			catch (Exception e)
			{
				FileLogigng.WriteLine(@"RestoreInserts unexpected error", e);
			}
			return inserts;
		}

		private List<RestoredFamilyInstance> RestoreSystemsOpenings(WallInfo wallInfo, List<WallSplitResult> splits)
		{
			List<RestoredFamilyInstance> inserts = new List<RestoredFamilyInstance>();
			try
			{
				if (wallInfo.OriginalWallInfo.Inserts.SystemOpenings.IsNullOrEmptyIList() == false)
				{
					foreach (var item in wallInfo.OriginalWallInfo.Inserts.SystemOpenings)
					{
						try
						{
							// Sorting the two corners along Z makes min the lower corner and max
							// the upper one, whichever way the stored Min and Max were set.
							var points = new List<XYZ>() { item.Min, item.Max }.OrderPoints(XYZ.BasisZ);
							var min = points[0];
							var max = points[1];
							var splitMin = splits.Find(x => x.IsInBaseTopBoundaries(min));
							var splitMax = splits.Find(x => x.IsInBaseTopBoundaries(max));
							// Both corners lying in one piece (same UniqueId) means the opening
							// fits inside that piece, so it is made there whole; this case only
							// sets WasRestored and adds no record to the returned list.
							if (splitMin != null && splitMax != null && splitMin.W.UniqueId == splitMax.W.UniqueId)
							{
								Opening opening = _docH.Doc.Create.NewOpening(splitMin.W, min, max);
								if (opening != null)
								{
									item.RestoreParameters(opening);
									item.WasRestored = true;
								}
							}
							else
							{
								// The opening crosses piece boundaries, so a line from the lower
								// to the upper corner finds every piece whose base or top plane it
								// passes through.
								var hitTestLine = PointExtensions.NewLine(min, max, true);
								var wallsData = splits.FindAll(x => x.BaseP.Intersect(hitTestLine, false) != null || x.TopP.Intersect(hitTestLine, false) != null);
								if (wallsData.IsNullOrEmptyIList() == false)
								{
									// Ordering by the distance of each base plane's origin from
									// the horizontal plane through the origin sorts the pieces by
									// height, so index 0 is the lowest piece.
									wallsData = wallsData.OrderBy(x => x.BaseP.Origin.DistanceTo(PointExtensions.NewPlane(XYZ.Zero, XYZ.BasisZ))).ToList();
									for (int i = 0; i < wallsData.Count; i++)
									{
										try
										{
											var wallSplitResult = wallsData[i];
											var minPrime = min.GetOnPlane(wallSplitResult.BaseP);
											var maxPrime = max.GetOnPlane(wallSplitResult.TopP);
											// Each piece gets a slice running from min projected
											// onto its base plane to max projected onto its top
											// plane; the lowest slice keeps the true min and the
											// highest keeps the true max. With three pieces, slice
											// 0 runs from min to the top of piece 0, slice 1 spans
											// piece 1 fully, and slice 2 runs from the base of
											// piece 2 to max.
											if (i == 0)
											{
												minPrime = min;
											}
											if (i == wallsData.Count - 1)
											{
												maxPrime = max;
											}
											var opening = _docH.Doc.Create.NewOpening(wallSplitResult.W, minPrime, maxPrime);
											if (opening != null)
											{
												item.WasRestored = true;
												// Every slice record carries the whole ordered list
												// of crossed pieces, which AddCutForInstanceOpening
												// later walks.
												inserts.Add(new RestoredFamilyInstance(opening, wallSplitResult.W, wallsData, item));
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
							FileLogigng.WriteLine(@"RestoreSystemsOpening unexpected error", ex);
						}
					}
				}
			}
			catch (Exception e)
			{
				FileLogigng.WriteLine(@"RestoreInserts unexpected error", e);
			}
			return inserts;
		}

		private List<RestoredFamilyInstance> RestoreFamilyInstanceHostedElements(WallInfo wallInfo, List<WallSplitResult> splits)
		{
			List<RestoredFamilyInstance> inserts = new List<RestoredFamilyInstance>();
			try
			{
				if (wallInfo.OriginalWallInfo.Inserts.HostedElements.IsNullOrEmptyIList() == false)
				{
					foreach (var fi in wallInfo.OriginalWallInfo.Inserts.HostedElements)
					{
						// Items whose WasRestored flag is already set are skipped.
						if (fi.WasRestored == false)
						{
							Transform tf = Transform.CreateTranslation(XYZ.Zero);
							// The piece is picked by the instance's stored location point; an
							// instance whose point lies in no piece is not restored.
							var split = splits.Find(x => x.IsInBaseTopBoundaries(fi.LocationP));
							if (split != null)
							{
								var restoredInstance = wallInfo.OriginalWallInfo.ReinsertFamilyInstance(split.W, fi, tf, true, true);
								if (restoredInstance != null)
								{
									try
									{
										LocationPoint locationPoint = LocationUtils.GetLocationPoint(fi.RestoredFamilyInstance);
										// When the stored location point differs from the placed
										// one, it is reset to the stored point.
										if (locationPoint != null && locationPoint.Point.AreEqual(fi.LocationP) == false)
										{
											locationPoint.Point = fi.LocationP;
										}
										// The record lists only its own host piece, so
										// AddCutForInstanceOpening finds no other piece to cut for
										// it.
										inserts.Add(new RestoredFamilyInstance(restoredInstance, split.W, new List<WallSplitResult>() { split }, fi));
									}
									catch (Exception ex)
									{
										FileLogigng.WriteLine("Unexpected error:", ex);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				FileLogigng.WriteLine(@"RestoreFamilyInstanceHostedElements unexpected error", e);
			}
			return inserts;
		}

		/// <summary>
		/// Only records that have OpeningInfo and at least one crossed piece are passed on for
		/// cutting.
		/// </summary>
		public void AddVoidCuts(List<RestoredFamilyInstance> restoredInserts)
		{
			try
			{
				foreach (var restoredInsert in restoredInserts)
				{
					if (restoredInsert.OpeningInfo != null)
					{
						if (restoredInsert.IntersectingSplits.IsNullOrEmptyIList() == false)
						{
							AddCutForInstanceOpening(restoredInsert);
						}
					}
				}
			}
			catch (Exception e)
			{
				FileLogigng.WriteLine(@"AddVoidCuts unexpected error", e);
			}
		}

		private void AddCutForInstanceOpening(RestoredFamilyInstance restoredInsert)
		{
			try
			{
				for (int i = 0; i < restoredInsert.IntersectingSplits.Count; i++)
				{
					try
					{
						var wallData = restoredInsert.IntersectingSplits[i];
						// The host piece already holds the insert, so only the other crossed
						// pieces get a void cut.
						if (wallData.W.UniqueId != restoredInsert.Host.UniqueId)
						{
							// When CanCutVoids returns false, that piece is passed over without
							// adding a cut.
							if (wallData.W.CanCutVoids(restoredInsert.E) == false)
							{
								continue;
							}
							try
							{
								InstanceVoidCutUtils.AddInstanceVoidCut(_docH.Doc, wallData.W, restoredInsert.E);
							}
							catch (Exception e)
							{
								FileLogigng.WriteLine($"InstanceVoidCutUtils.AddInstanceVoidCut unexpected error for opening with Id - {restoredInsert.E.Id.IntOrLong()} and wall with Id - {wallData.W.Id.IntOrLong()}", e);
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
				FileLogigng.WriteLine(@"AddCutForInstanceOpening unexpected error", e);
			}
		}
	}
}
