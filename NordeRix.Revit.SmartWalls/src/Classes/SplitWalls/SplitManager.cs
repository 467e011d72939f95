/*
 * Turns cut requests into wall pieces. Cut positions come from spacing rules, from the core centre
 * lines of other walls, or from picked core faces; each becomes a grid plane across the wall.
 * Planned cut points are checked against inserts, profile openings and a minimum piece length.
 * SplitWalls then deletes each source wall, rebuilds it piece by piece, restores flip, joins,
 * parameters and inserts, and stores links between neighbouring pieces. The spacing path checks
 * every wall before any split. The two core paths drop only the flagged cuts, split with the rest,
 * and then warn. The class also opens the split settings dialog with an illustrated notes
 * paragraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using NordeRix.Revit.Extentions.BID.WallSplits;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.CompoundStructureExtensions.Utilities;
using NordeRix.CompoundStructureExtensions.Classes;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Persistance;
using NordeRix.SplitExtentions.View;
using NordeRix.Revit.Extentions.Utilities;
using NordeRix.Revit.SmartWalls.Classes.WallInserts;
using NordeRix.Revit.SmartWalls.BuisnessLogic.CurveSplitGridsCalculation;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitInfoCalculation;
using NordeRix.Utilities;

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{

    public class SplitManager
    {
        /// <summary>
        /// Gives access to Doc, regeneration and transactions. Both providers are built from this
        /// value in the constructor, so assigning DocH later does not rebuild them.
        /// </summary>
        public DocumentContainer DocH { get; set; } = null;

        /// <summary>
        /// Maps a wall, spacing type, settings and config to the grid planes that cut that wall.
        /// Only GetGridPlanesOfWallsBySpacing calls it.
        /// </summary>
        private readonly IValueProvider<Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig>, List<GridPlane>> _wallSplitGridsBySpacingProvider;
        /// <summary>
        /// Maps a wall, its grid planes, the config and the wall type gap to one WallSplitInfo per
        /// piece to build. It is used in the first pass of SplitWalls.
        /// </summary>
        private readonly IValueProvider<Tuple<Wall, List<GridPlane>, SplitWallsConfig, double>, List<WallSplitInfo>> _wallSplitInfoProvider;
        /// <summary>
        /// Holds the walls built by the latest SplitWalls call. It is replaced with an empty list
        /// at the start of each call, so it never mixes results from two runs.
        /// </summary>
        List<Autodesk.Revit.DB.Wall> _createdWallsBySplit = new List<Autodesk.Revit.DB.Wall>();

        public SplitManager(DocumentContainer docH)
        {
            this.DocH = docH;
            this._wallSplitGridsBySpacingProvider = new WallSplitGridsBySpacingProviderFactory().Construct(DocH);
            this._wallSplitInfoProvider = new WallSplitInfoProviderFactory().Construct(DocH);
        }

        #region Split Wall Settings

        /// <summary>
        /// Loads the settings in the document's display unit system and sets the validation type
        /// and visibility flags. It then shows them in a modal dialog; ShowDialog blocks until the
        /// window closes.
        /// </summary>
        public void OpenSplitSettings()
        {
            SplitSettings ss = SplitSettings.Open(DocH.Doc.DisplayUnitSystem);

            // All four insert categories are set to distance validation before the dialog opens,
            // whatever values were loaded.
            ss.SplitByElementsConfig.WindowDistanceValidationType = ValidationType.Distance;
            ss.SplitByElementsConfig.DoorDistanceValidationType = ValidationType.Distance;
            ss.SplitByElementsConfig.GenerictDistanceValidationType = ValidationType.Distance;
            ss.SplitByElementsConfig.SystemDistanceValidationType = ValidationType.Distance;

            // These flags are set on every open, so the wall settings, spacing, stud spacing and
            // notes sections are switched on whatever state the loaded settings carried.
            ss.IsVisibleWallSettings = true;
            ss.IsVisableSplitBySpacing = true;
            ss.IsVisableStudSpacing = true;
            ss.IsVisableMaximalStudSpacing = true;
            ss.IsVisableExpanderNotes = true;
            ss.Notes = GetNotes();
            var f = new SplitSettingWindow(DocH, ss, isVisibleSplitType: false);
            f.ShowDialog();
        }

        /// <summary>
        /// Builds one WPF paragraph in this order: note 1, a break, note 2 with the orientation
        /// image inline between its two halves, two breaks, then the notes image. Both images load
        /// from pack URIs in this assembly's resources.
        /// </summary>
        private Paragraph GetNotes()
        {
            Paragraph p = new Paragraph();

            p.Inlines.Add(Localization.GetString("textBlockNote1"));
            // A carriage return inline is the line separator inside the single paragraph.
            p.Inlines.Add("\r");
            p.Inlines.Add(Localization.GetString("textBlockNote2Part1"));
            p.Inlines.Add(" ");

            Uri uri = new Uri("pack://application:,,,/NordeRix.Revit.SmartWalls;component/Resources/WallOrentation.png", UriKind.RelativeOrAbsolute);
            var logo = new BitmapImage(uri);
            var img = new System.Windows.Controls.Image();
            // DownOnly lets the image shrink to fit but never scale above its native size.
            img.StretchDirection = System.Windows.Controls.StretchDirection.DownOnly;
            img.Source = logo;

            p.Inlines.Add(img);

            p.Inlines.Add(" ");
            p.Inlines.Add(Localization.GetString("textBlockNote2Part2"));

            p.Inlines.Add("\r\r");

            Uri uri2 = new Uri("pack://application:,,,/NordeRix.Revit.SmartWalls;component/Resources/Notes.png", UriKind.RelativeOrAbsolute);
            var logo2 = new BitmapImage(uri2);
            var img2 = new System.Windows.Controls.Image();
            img2.Source = logo2;
            img2.StretchDirection = System.Windows.Controls.StretchDirection.DownOnly;

            p.Inlines.Add(img2);

            return p;
        }

        #endregion


        #region Split Walls

        /// <summary>
        /// Returns Cancelled as soon as the user cancels during either pass, leaving the progress
        /// bar as it is. An empty or null input succeeds without changing anything. A piece that
        /// is not built gives Failed, so the caller rolls back the deleted source walls.
        /// </summary>
        public Result SplitWalls(List<Tuple<Wall, List<GridPlane>>> gridPlanesOfWalls)
        {
            // The result starts as Succeeded and can only move to Failed. A failed piece does not
            // stop the remaining pieces or walls.
            Result result = Result.Succeeded;
            this._createdWallsBySplit = new List<Autodesk.Revit.DB.Wall>();

            // For a null or empty list the progress bar is never shown and Succeeded is returned.
            if (gridPlanesOfWalls != null && gridPlanesOfWalls.Count > 0)
            {
                NordeRix.ProgressBar.Progress.Show(Localization.GetString("messageSplittingWalls"), true);
                NordeRix.ProgressBar.Progress.ShowCancelButton();

                // The first pass computes the split infos of every wall before anything is
                // deleted. Cancelling during this pass therefore leaves the document untouched.
                List<List<WallSplitInfo>> wallSplitsInfos = new List<List<WallSplitInfo>>();
                SplitWallsConfig config = SplitWallsConfig.GetConfig();

                int wallIterator = 0;
                foreach (Tuple<Wall, List<GridPlane>> tup in gridPlanesOfWalls)
                {
                    NordeRix.ProgressBar.Progress.SetStatus(Localization.GetString("messageCalculatingWallSplit", ++wallIterator, gridPlanesOfWalls.Count));

                    if (NordeRix.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }

                    // The gap comes from the wall's type. A null result skips this wall entirely,
                    // so it is neither deleted nor rebuilt.
                    var infos = this._wallSplitInfoProvider.Provide(Tuple.Create(tup.Item1, tup.Item2, config, config.GetWallTypeGap(tup.Item1)));

                    if (infos != null)
                    {
                        wallSplitsInfos.Add(infos);
                    }
                }

                int creatingSplit = 0;
                // Total piece count for the status text. For two walls with 3 and 2 pieces it is
                // 5: creatingSplit runs 1 to 5 across both walls, while typeSplit restarts at 1
                // for each wall.
                int sumOfSplits = wallSplitsInfos.Sum(k => k.Count);

                foreach (List<WallSplitInfo> splitsForSpecifWall in wallSplitsInfos)
                {
                    int typeSplit = 0;
                    // Collects the pieces of this wall that were built, in the order of their
                    // infos. The linking loop below relies on that order.
                    List<Tuple<Wall, WallSplitInfo>> tups = new List<Tuple<Wall, WallSplitInfo>>();

                    foreach (WallSplitInfo info in splitsForSpecifWall)
                    {
                        try
                        {
                            NordeRix.ProgressBar.Progress.SetStatus(Localization.GetString("messageCreatingWallSplit", ++creatingSplit, sumOfSplits, info.OriginalWallInfo.Id.ToString()));
                            NordeRix.ProgressBar.Progress.SetComment(Localization.GetString("messageCreatingWallSplitOf", ++typeSplit, splitsForSpecifWall.Count));

                            if (NordeRix.ProgressBar.Progress.WasTerminatedByUser)
                            {
                                return Result.Cancelled;
                            }

                            // The source element is deleted before its piece is built. The new
                            // wall is created only from the data held in OriginalWallInfo, such as
                            // type, level, height, offset and flip.
                            DocumentUtils.DeleteElement(DocH.Doc, info.OriginalWallInfo.Id);

                            Wall wall = null;

                            // A creation exception is logged and leaves wall null. The null check
                            // below then turns it into a Failed result.
                            try
                            {
                                // Pieces with a profile curve are built from a location curve with
                                // the stored height, offset and flip. Other pieces are built from
                                // the SplitProfile with the stored orientation.
                                if (info.SplitProfileCurve != null)
                                {
                                    wall = WallUtilities.NewWall(DocH.Doc, info.SplitProfileCurve, info.OriginalWallInfo.Type, info.OriginalWallInfo.WallLevel, info.OriginalWallInfo.Height, info.OriginalWallInfo.Offset, info.OriginalWallInfo.IsFlipped);
                                }
                                else
                                {
                                    wall = WallUtilities.NewWall(DocH.Doc, info.SplitProfile, info.OriginalWallInfo.Type, info.OriginalWallInfo.WallLevel, orientation: info.OriginalWallInfo.GetOrientation());
                                }
                            }
                            catch (Exception ex)
                            {
                                FileLogigng.WriteLine("Unexpected error:", ex);
                            }

                            if (wall == null)
                            {
                                result = Result.Failed;
                            }
                            else
                            {
                                // When the source was not flipped, the new piece is flipped once.
                                // A nonzero FACING_FLIP is set to 0 around that Flip and then
                                // written back, so the stored parameter value ends unchanged.
                                if (!info.OriginalWallInfo.IsFlipped)
                                {
                                    int currentFacingDir = wall.GetParameterValueAsInteger(BuiltInParameter.FACING_FLIP);
                                    if (currentFacingDir == 0)
                                    {
                                        wall.Flip();
                                    }
                                    else
                                    {
                                        wall.SetParameterValue(BuiltInParameter.FACING_FLIP, 0);
                                        wall.Flip();
                                        wall.SetParameterValue(BuiltInParameter.FACING_FLIP, currentFacingDir);
                                    }
                                }

                                // An end created by a cut has joining disallowed. An end that was
                                // an end of the source wall copies the source wall's join setting.
                                // The same rule applies to the end side below.
                                if (info.StartIsNewEnd)
                                {
                                    WallUtilities.DisallowWallJoinAtEnd(wall, WallEndType.Start);
                                }
                                else
                                {
                                    if (info.OriginalWallInfo.StartJoinIsAllowed)
                                    {
                                        WallUtilities.AllowWallJoinAtEnd(wall, WallEndType.Start);
                                    }
                                    else
                                    {
                                        WallUtilities.DisallowWallJoinAtEnd(wall, WallEndType.Start);
                                    }
                                }

                                if (info.EndIsNewEnd)
                                {
                                    WallUtilities.DisallowWallJoinAtEnd(wall, WallEndType.End);
                                }
                                else
                                {
                                    if (info.OriginalWallInfo.EndJoinIsAllowed)
                                    {
                                        WallUtilities.AllowWallJoinAtEnd(wall, WallEndType.End);
                                    }
                                    else
                                    {
                                        WallUtilities.DisallowWallJoinAtEnd(wall, WallEndType.End);
                                    }
                                }

                                // Regeneration comes before the restore calls, so the new wall's
                                // geometry and join changes are up to date when parameters and
                                // inserts are reapplied.
                                DocH.RegenerateDocument();

                                // Curve-based pieces count as rectangular without a check. Profile
                                // pieces are rectangular only when their outside profile is.
                                bool isRectangular = info.SplitProfileCurve != null || info.SplitOutsideProfile.IsRectangular();
                                info.OriginalWallInfo.RestoreParameters(wall, info.SplitProfile, isRectangular);
                                // Inserts are re-hosted on the piece using this piece's gap
                                // distance.
                                info.OriginalWallInfo.RestoreHostInserts(wall, info.GapDistance);
                                tups.Add(new Tuple<Wall, WallSplitInfo>(wall, info));
                                this._createdWallsBySplit.Add(wall);
                            }
                        }
                        catch (Exception ex)
                        {
                            FileLogigng.WriteLine("Unexpected error:", ex);
                            result = Result.Failed;
                        }
                    }

                    // Each built piece gets a start record and an end record. The start record
                    // carries the piece's gap and links to the previous piece; the end record has
                    // gap 0 and links to the next piece. For pieces A, B, C: A links only to B, B
                    // links to A and C, C links only to B. A piece that failed to build is absent
                    // from tups, so its neighbours link straight to each other.
                    for (int ind = 0; ind < tups.Count; ind++)
                    {
                        try
                        {
                            WallSplitPersitInformation persitanceInfo = new WallSplitPersitInformation();

                            WallSplitPersitInfo start = new WallSplitPersitInfo();
                            start.GapDistance = tups[ind].Item2.GapDistance;
                            start.OriginalWallUID = tups[ind].Item2.OriginalWallInfo.UID;
                            start.WallUID = tups[ind].Item1.UniqueId;
                            if (ind > 0)
                            {
                                start.SplittedWallAfterGapUID = tups[ind - 1].Item1.UniqueId;
                            }

                            WallSplitPersitInfo end = new WallSplitPersitInfo();
                            end.GapDistance = 0;
                            end.OriginalWallUID = tups[ind].Item2.OriginalWallInfo.UID;
                            end.WallUID = tups[ind].Item1.UniqueId;
                            if (ind != tups.Count - 1)
                            {
                                end.SplittedWallAfterGapUID = tups[ind + 1].Item1.UniqueId;
                            }

                            persitanceInfo.AddSplit(WallEndType.Start, start);
                            persitanceInfo.AddSplit(WallEndType.End, end);

                            // A failure to store link data is only logged and does not change the
                            // result.
                            WallSplitPersistance.SetWallSplitsInformation(tups[ind].Item1, persitanceInfo);
                        }
                        catch (Exception ex)
                        {
                            FileLogigng.WriteLine("Unexpected error:", ex);
                        }
                    }
                }

                // Reached only when no cancellation occurred. Both Cancelled returns above leave
                // the progress bar showing.
                NordeRix.ProgressBar.Progress.Hide(true);
            }

            return result;
        }

        /// <summary>
        /// Each splitting wall gives one cut on wallToSplit at the projection of its core centre
        /// line. A null or empty input returns Succeeded and changes nothing.
        /// </summary>
        public Result SplitByCoreCenter(List<Wall> splittingWalls, Wall wallToSplit)
        {
            if (splittingWalls == null || splittingWalls.Count == 0 || wallToSplit == null)
            {
                return Result.Succeeded;
            }

            SplitSettings settings = SplitSettings.Open(DocH.Doc.DisplayUnitSystem);
            double gap = SplitWallsConfig.GetConfig().GetWallTypeGap(wallToSplit);

            bool intersectInsert = false;
            bool intersectProfileOpening = false;
            bool existShorterThenMinWallLength = false;
            // Cuts that hit an insert or opening, or leave a piece too short, are dropped and
            // flagged. The remaining cuts are still applied.
            Tuple<Wall, List<GridPlane>> planesOfWall = GetGridPlanesOfWallByCoreCenter(
                splittingWalls,
                wallToSplit,
                settings,
                gap,
                out intersectInsert,
                out intersectProfileOpening,
                out existShorterThenMinWallLength);

            Result result = SplitWalls(new List<Tuple<Wall, List<GridPlane>>>() { planesOfWall });
            if (result != Result.Succeeded)
            {
                return result;
            }

            // The warning is shown only after a successful split, so it reports the cuts that were
            // skipped. The method then returns Failed even though other cuts were made.
            if (intersectInsert || intersectProfileOpening || existShorterThenMinWallLength)
            {
                return ComposeSplittingFailMessage(intersectInsert, intersectProfileOpening, existShorterThenMinWallLength);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Picking the start of an unflipped wall, or the end of a flipped wall, gives
        /// SpacingFromTheEnd. Any other pick gives SpacingFromTheStart.
        /// </summary>
        public static SpacingType GetSpacingTypeByPickedEnd(Wall wall, XYZ point)
        {
            WallEndType wend = WallUtilities.GetWallEndFromClickedPoint(wall, point);

            if ((wend == WallEndType.Start && wall.Flipped == false)
                || (wend == WallEndType.End && wall.Flipped == true))
            {
                return SpacingType.SpacingFromTheEnd;
            }
            else
            {
                return SpacingType.SpacingFromTheStart;
            }
        }


        /// <summary>
        /// Works like SplitByCoreCenter. Each picked face reference gives one cut; flagged cuts are
        /// dropped, the rest are split, and a warning follows.
        /// </summary>
        public Result SplitByCoreFaces(List<Reference> references, Wall selectedWall)
        {
            if (references == null || references.Count == 0 || selectedWall == null)
            {
                return Result.Succeeded;
            }

            SplitSettings settings = SplitSettings.Open(DocH.Doc.DisplayUnitSystem);

            double gap = SplitWallsConfig.GetConfig().GetWallTypeGap(selectedWall);
            bool intersectInsert = false;
            bool intersectProfileOpening = false;
            bool existShorterThenMinWallLength = false;

            Tuple<Wall, List<GridPlane>> gridPlane = GetGridPlanesOfWallByCoreFaces(
                references,
                selectedWall,
                settings,
                gap,
                out intersectInsert,
                out intersectProfileOpening,
                out existShorterThenMinWallLength);

            Result result = SplitWalls(new List<Tuple<Wall, List<GridPlane>>>() { gridPlane });

            if (result != Result.Succeeded)
            {
                return result;
            }

            if (intersectInsert || intersectProfileOpening || existShorterThenMinWallLength)
            {
                return ComposeSplittingFailMessage(intersectInsert, intersectProfileOpening, existShorterThenMinWallLength);
            }

            return Result.Succeeded;
        }

        private Tuple<Wall, List<GridPlane>> GetGridPlanesOfWallByCoreFaces(
            List<Reference> references,
            Wall wallToSplit,
            SplitSettings settings,
            double gap,
            out bool intersectInsert,
            out bool intersectProfileOpening,
            out bool existShorterThenMin)
        {
            // Surviving planes are added to this tuple's list. References whose plane comes back
            // null add nothing.
            Tuple<Wall, List<GridPlane>> tup = new Tuple<Wall, List<GridPlane>>(wallToSplit, new List<GridPlane>());

            intersectInsert = false;
            intersectProfileOpening = false;
            existShorterThenMin = false;

            foreach (Reference reference in references)
            {
                bool insert, opening, shorter;
                GridPlane gridPlane = this.GetGridPlaneByCoreFace(
                    reference,
                    wallToSplit,
                    settings,
                    gap,
                    out insert,
                    out opening,
                    out shorter);

                // The flags are OR-ed across references. One bad reference sets the flag but does
                // not stop the others from adding their planes.
                intersectInsert |= insert;
                intersectProfileOpening |= opening;
                existShorterThenMin |= shorter;

                if (gridPlane != null)
                {
                    tup.Item2.Add(gridPlane);
                }
            }

            return tup;
        }

        private Tuple<Wall, List<GridPlane>> GetGridPlanesOfWallByCoreCenter(
            List<Wall> splittingWalls,
            Wall wallToSplit,
            SplitSettings settings,
            double gap,
            out bool intersectInsert,
            out bool intersectProfileOpening,
            out bool existShorterThenMin)
        {
            // Same accumulation as the core-face variant: planes are collected, and each flag is
            // OR-ed over all splitting walls.
            Tuple<Wall, List<GridPlane>> tup = new Tuple<Wall, List<GridPlane>>(wallToSplit, new List<GridPlane>());

            intersectInsert = false;
            intersectProfileOpening = false;
            existShorterThenMin = false;

            foreach (Wall wall in splittingWalls)
            {
                bool insert, opening, shorter;
                GridPlane gridPlane = GetGridPlaneByCoreCenter(
                    wall,
                    wallToSplit,
                    settings,
                    gap,
                    out insert,
                    out opening,
                    out shorter);

                intersectInsert |= insert;
                intersectProfileOpening |= opening;
                existShorterThenMin |= shorter;

                if (gridPlane != null)
                {
                    tup.Item2.Add(gridPlane);
                }
            }

            return tup;
        }

        private GridPlane GetGridPlaneByCoreCenter(
            Wall splittingWall,
            Wall wallToSplit,
            SplitSettings settings,
            double gap,
            out bool intersectInsert,
            out bool intersectProfileOpening,
            out bool existShorterThenMin)
        {
            Line lineToSplit = wallToSplit.GetLocationCurveLine();
            // The centre curve is cast to Line and handed on. GetGridPlaneOfWallByLine uses only
            // its first endpoint.
            Line splittingLine = GetCoreCenterLine(splittingWall) as Line;

            GridPlane gridPlane = GetGridPlaneOfWallByLine(
                wallToSplit,
                splittingLine,
                settings,
                gap,
                out intersectInsert,
                out intersectProfileOpening,
                out existShorterThenMin);

            return gridPlane;
        }

        private GridPlane GetGridPlaneByCoreFace(
            Reference reference,
            Wall wallToSplit,
            SplitSettings settings,
            double gap,
            out bool intersectInsert,
            out bool intersectProfileOpening,
            out bool existShorterThenMin)
        {
            Line lineToSplit = wallToSplit.GetLocationCurveLine();
            // The splitting wall is the element the picked reference belongs to, which need not be
            // wallToSplit.
            Wall splittingWall = this.DocH.Doc.GetElement(reference.ElementId) as Wall;
            // The line is placed beyond the picked core face by DistanceFromCoreFace.
            Line splittingLine = GetCoreLayerLine(splittingWall, reference, settings.DistanceFromCoreFace);

            GridPlane gridPlane = GetGridPlaneOfWallByLine(
                wallToSplit,
                splittingLine,
                settings,
                gap,
                out intersectInsert,
                out intersectProfileOpening,
                out existShorterThenMin);

            return gridPlane;
        }

        /// <summary>
        /// Projects the splitting line's start point perpendicular onto the wall's location line to
        /// get the cut point. If there is no projection, null is returned with all flags false. If
        /// the point fails any of the three checks, null is returned with that flag set.
        /// </summary>
        private GridPlane GetGridPlaneOfWallByLine(
            Wall wallToSplit,
            Line splittingLine,
            SplitSettings settings,
            double gap,
            out bool intersectInsert,
            out bool intersectProfileOpening,
            out bool existShorterThenMin)
        {
            intersectInsert = false;
            intersectProfileOpening = false;
            existShorterThenMin = false;

            Curve curv = wallToSplit.GetLocationCurveLine();
            // Builds a fresh bound line from the two endpoints of the location curve.
            Line lineToSplit = LineUtils.NewLineBound(LineUtils.GetEndPoint(curv as Line, 0), LineUtils.GetEndPoint(curv as Line, 1));

            XYZ point1 = LineUtils.GetEndPoint(splittingLine, 0);
            XYZ point = ProjectionUtils.GetPointProjectedPerpendicular(lineToSplit, point1);

            if (point == null)
            {
                return null;
            }

            intersectInsert = HostInsertUtils.IsAnyGapAroundAnyInsertLocation(wallToSplit, new List<XYZ>() { point }, settings.SplitByElementsConfig, gap);
            intersectProfileOpening = HostInsertUtils.IsAnyGapAroundAnyProfileOpening(wallToSplit, new List<XYZ>() { point }, settings.SplitByElementsConfig, gap);
            // Checks only this one cut against the wall's ends. Other cuts in the same request are
            // not taken into account here.
            existShorterThenMin = ExistShorterLineThenMinLength(settings.MinWallLength, lineToSplit, new List<XYZ>() { point }, gap);

            if (intersectInsert || intersectProfileOpening || existShorterThenMin)
            {
                return null;
            }

            // The plane is a segment through the cut point across the full wall width. For a width
            // of 0.8 it runs 0.4 to each side along the wall orientation.
            return new GridPlane(LineUtils.NewLineBound(point + wallToSplit.Orientation.Negate() * wallToSplit.Width / 2, point + wallToSplit.Orientation * wallToSplit.Width / 2));
        }

        /// <summary>
        /// Sorts the curve's endpoints and the cut points along the curve direction and measures
        /// each piece between neighbours. Gap is subtracted from each piece: half a gap at a curve
        /// end, a full gap between two cuts. A piece counts only if its length is not zero.
        /// Example: length 10, cut at 4, gap 0.2 gives pieces 3.9 and 5.9, so a minimum of 3 passes
        /// and a minimum of 4 fails.
        /// </summary>
        public static bool ExistShorterLineThenMinLength(double minWallLength, Curve lineToSplit, List<XYZ> points, double gap)
        {
            XYZ endPoint1 = CurveUtils.GetEndPoint(lineToSplit, 0);
            XYZ endPoint2 = CurveUtils.GetEndPoint(lineToSplit, 1);

            List<XYZ> pointsForSorting = new List<XYZ>();
            pointsForSorting.Add(endPoint1);
            pointsForSorting.AddRange(points);
            pointsForSorting.Add(endPoint2);

            pointsForSorting.Sort(new Geometry.Comparers.XYZ_ByDirectionComparer(lineToSplit.GetVectorOfCurve()));

            // With no cut points the list holds two ends, the loop never runs, and false is
            // returned.
            for (int i = 1; i < pointsForSorting.Count - 1; i++)
            {
                var point = pointsForSorting[i];
                var prevPoint = pointsForSorting[i - 1];
                var nextPoint = pointsForSorting[i + 1];

                var dist1 = PointUtils.GetDistance(prevPoint, point);
                var dist2 = PointUtils.GetDistance(point, nextPoint);

                if (i == 1)
                {
                    // Half a gap is removed for the piece that touches the first curve end. A
                    // piece between two cuts loses a full gap, half for each cut.
                    dist1 = dist1 - (gap / 2);
                }
                else
                {
                    dist1 = dist1 - gap;
                }
                if (i == pointsForSorting.Count - 2)
                {
                    dist2 = dist2 - (gap / 2);
                }
                else
                {
                    dist2 = dist2 - gap;
                }

                // && binds tighter than ||, so each piece is tested on its own. Two identical cut
                // points give 0 minus the gap, a negative length that is not zero, so true is
                // returned.
                if (dist1.IsDoublesEqual(0) == false && !dist1.IsMoreOrEqual(minWallLength)
                    || dist2.IsDoublesEqual(0) == false && !dist2.IsMoreOrEqual(minWallLength))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Treats the first core layer as the one on the Orientation side. It shifts that layer's
        /// centre curve toward -Orientation to the middle of the core. Example: core layers 0.1 and
        /// 0.3 give offset 0.2 - 0.05 = 0.15, moving the curve from 0.05 to 0.2, the core midpoint.
        /// First throws InvalidOperationException if the wall has no core layers.
        /// </summary>
        public static Curve GetCoreCenterLine(Wall wall)
        {
            // Take all layers marked as part of the core
            IEnumerable<CompoundStructureLayerInfo> layerInfos = wall.GetAllLayers().Where(k => k.IsInCoreBoundary == true);

            CompoundStructureLayerInfo outsideCore = null;
            double totalWidth = layerInfos.Sum(k => k.Layer.Width);

            outsideCore = layerInfos.First();
            double offset = totalWidth / 2 - outsideCore.Layer.Width / 2;

            Transform transform = Transform.CreateTranslation(wall.Orientation.Negate() * offset);
            
            return outsideCore.CenterCurve.CreateTransformed(transform);
        }

        public Line GetCoreLayerLine(Wall wall, Reference reference, double offset)
        {
            CompoundStructureLayerInfo coreLayer = GetCoreLayer(wall, reference);
            XYZ offsetDirection = null;

            if (this.IsExteriorFacePicked(wall, reference))
            {
                offsetDirection = wall.Orientation;
            }
            else
            {
                offsetDirection = wall.Orientation.Negate();
            }

            // The centre curve must be a Line; the cast is used directly for both endpoints.
            XYZ firstPoint = LineUtils.GetEndPoint(coreLayer.CenterCurve as Line, 0) + (offsetDirection * ((coreLayer.Layer.Width / 2) + offset));
            XYZ secondPoint = LineUtils.GetEndPoint(coreLayer.CenterCurve as Line, 1) + (offsetDirection * ((coreLayer.Layer.Width / 2) + offset));

            return LineUtils.NewLineBound(firstPoint, secondPoint);
        }

        public Line GetCoreLayerCenterLine(Wall wall, Reference reference)
        {
            CompoundStructureLayerInfo coreLayer = GetCoreLayer(wall, reference);
            return coreLayer.CenterCurve as Line;
        }

        /// <summary>
        /// An exterior pick selects the first core layer and any other pick selects the last,
        /// matching the side convention used by GetCoreCenterLine.
        /// </summary>
        private CompoundStructureLayerInfo GetCoreLayer(Wall wall, Reference reference)
        {
            IEnumerable<CompoundStructureLayerInfo> layerInfos = wall.GetAllLayers().Where(k => k.IsInCoreBoundary == true);

            if (this.IsExteriorFacePicked(wall, reference))
            {
                return layerInfos.First();
            }

            return layerInfos.Last();
        }

        private bool IsExteriorFacePicked(Wall wall, Reference reference)
        {
            // The reference must resolve to a planar face on this wall. Only a normal equal to
            // Orientation counts as exterior, so interior and end faces both count as not
            // exterior.
            var face = wall.GetGeometryObjectFromReference(reference) as PlanarFace;
            XYZ faceNormal = face.FaceNormal;

            return faceNormal.IsAlmostEqualTo(wall.Orientation);
        }

        public void ChangeGapDistanceToDefault(List<Wall> selectedWalls)
        {
            SplitWallsConfig Config = SplitWallsConfig.GetConfig();

            // Walls without stored split information are skipped and get no transaction.
            foreach (Wall wall in selectedWalls)
            {
                WallSplitPersitInformation info = WallSplitPersistance.GetWallSplitsInformation(wall);

                if (info != null)
                {
                    // Each wall gets its own transaction. The finally block rolls it back when the
                    // gap change throws.
                    bool changed = false;
                    DocH.StartTransaction("Change gap distance to default");
                    try
                    {
                        // The gap is taken from the wall's current type and applied to both ends,
                        // then the updated record is written back to the wall.
                        double gapDistance = Config.GetWallTypeGap(wall);
                        info.ChangeGapDistanceBothEnds(gapDistance, DocH);
                        WallSplitPersistance.SetWallSplitsInformation(wall, info);
                        changed = true;
                    }
                    finally
                    {
                        DocH.CommitTransaction(butDontMakePostbackOnCommit: !changed, showTransactionMessagesDialog: false);
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// Every wall is checked before any wall is split. One flagged wall cancels the whole batch
        /// with a warning. If no wall produces planes, Cancelled is returned.
        /// </summary>
        public Result SplitBySpacing(List<Wall> walls, SpacingType spacingType)
        {
            List<Tuple<Wall, List<GridPlane>>> gridPlanesOfWalls = GetGridPlanesOfWallsBySpacing(walls, spacingType);

            if (!gridPlanesOfWalls.IsNullOrEmptyIList())
            {
                bool anyWallHasGridPlanes = gridPlanesOfWalls.Any(x => x.Item2.IsNullOrEmptyIList() == false);

                if (anyWallHasGridPlanes)
                {
                    Result result = CheckForIntersectingOpeningsOrMinLenght(gridPlanesOfWalls);

                    if (result == Result.Succeeded)
                    {
                        return SplitWalls(gridPlanesOfWalls);
                    }

                    return result;
                }
            }

            return Result.Cancelled;
        }

        private Result CheckForIntersectingOpeningsOrMinLenght(List<Tuple<Wall, List<GridPlane>>> gridPlanesOfWalls)
        {
            SplitWallsConfig wallConfig = SplitWallsConfig.GetConfig();

            SplitSettings settings = SplitSettings.Open(DocH.Doc.DisplayUnitSystem);

            foreach (var item in gridPlanesOfWalls)
            {
                // Arc walls skip the insert and opening checks. The minimum length check still
                // applies to them.
                bool isArc = (item.Item1.GetLocationCurveCurveAsCopy() as Arc) != null;

                double gap = wallConfig.GetWallTypeGap(item.Item1);
                // The grid point of each plane is the cut point being checked.
                List<XYZ> toCheck = item.Item2.Select(x => x.GridPoint).ToList();
                bool intersectInsert = !isArc && HostInsertUtils.IsAnyGapAroundAnyInsertLocation(item.Item1, toCheck, settings.SplitByElementsConfig, gap);
                bool intersectProfileOpening = !isArc && HostInsertUtils.IsAnyGapAroundAnyProfileOpening(item.Item1, toCheck, settings.SplitByElementsConfig, gap);

                bool existShorterThenMinWallLength = ExistShorterLineThenMinLength(settings.MinWallLength, item.Item1.GetLocationCurveCurveAsCopy(), toCheck, gap);
                if (intersectInsert || intersectProfileOpening || existShorterThenMinWallLength)
                {
                    // Stops at the first flagged wall, so the warning lists only that wall's
                    // problems.
                    return ComposeSplittingFailMessage(intersectInsert, intersectProfileOpening, existShorterThenMinWallLength);
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Settings and config are read once and shared by all walls. Walls whose provider returns
        /// null or no planes are left out of the result.
        /// </summary>
        private List<Tuple<Wall, List<GridPlane>>> GetGridPlanesOfWallsBySpacing(List<Wall> walls, SpacingType spacingType)
        {
            List<Tuple<Wall, List<GridPlane>>> returnValue = new List<Tuple<Wall, List<GridPlane>>>();

            SplitSettings settings = SplitSettings.Open(DocH.Doc.DisplayUnitSystem);
            SplitWallsConfig wallConfig = SplitWallsConfig.GetConfig();

            foreach (Wall wall in walls)
            {
                List<GridPlane> gridPlanesOfWall = this._wallSplitGridsBySpacingProvider.Provide(Tuple.Create(wall, spacingType, settings, wallConfig));

                if (!gridPlanesOfWall.IsNullOrEmptyIList())
                {
                    returnValue.Add(Tuple.Create(wall, gridPlanesOfWall));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Joins one localized line per set flag, separated by a blank line, shows it as a warning
        /// and returns Failed. Every caller in this class sets at least one flag first, so the
        /// message is never empty.
        /// </summary>
        internal static Result ComposeSplittingFailMessage(bool intersectInsert, bool intersectProfileOpening, bool existShorterThenMinWallLength)
        {
            string message = string.Empty;

            if (intersectInsert)
            {
                message = Localization.GetString("messageGapsAroundInsertPoints");
            }

            if (intersectProfileOpening)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    message += "\n\n";
                }

                message += Localization.GetString("messageGapsIntersectProfileOpenings");
            }

            if (existShorterThenMinWallLength)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    message += "\n\n";
                }

                message += Localization.GetString("messageExistShorterThenMinWallLength");
            }

            MessageBoxUtilities.ShowMessage1(message, System.Windows.Forms.MessageBoxIcon.Warning, true);
            return Result.Failed;
        }
    }
}
