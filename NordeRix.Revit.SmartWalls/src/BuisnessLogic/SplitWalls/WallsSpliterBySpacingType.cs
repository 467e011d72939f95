/*
 * Splits Revit walls into separate wall pieces at points along their length, then sets up joins,
 * heights, openings and stored neighbour links for the pieces. SplitWalls takes each wall through
 * a chain of steps: wall information, split points from the injected provider, grid planes at
 * those points, per-piece split information, and finally piece creation by either a straight or an
 * arc path. Each creation path deletes the original and builds all of its pieces inside one
 * sub-transaction, and keeps them only when every piece was built. Settings loaded in the
 * constructor supply the spacing, minimum length and fixed split count. The fixed-count prompt
 * runs before any wall is processed, so the number it saves reaches every wall.
 */
using Ac.AppApi;
using Ac.Mui;
using NordeRix.CollectionExtensions;
using NordeRix.CommonControls.UI.Controls.ValueFields;
using NordeRix.CommonControls.UI.GetValueViews;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.DocumentUtlis.FailuresPreprocessors;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.ElementUtils.WallUtils.WallJoinsProvider;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.Geometry.Models;
using NordeRix.LoggingUtility;
using NordeRix.Repository;
using NordeRix.Revit.BID.WallSplits;
using NordeRix.Revit.Extentions;
using NordeRix.Revit.Extentions.BID.WallSplits;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.ProfileProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.SplitGapsProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.SplitInfoProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.HorisontalSplitPointsProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.WallSplitInfoProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsCorrectorProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsProjectionProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallInformationProvider;
using NordeRix.Revit.SmartWalls.Classes;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.EventArgs;
using NordeRix.SplitExtentions.UI.ViewModels;
using NordeRix.Survey;
using NordeRix.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DataAnalyticUtility;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Document = Autodesk.Revit.DB.Document;
namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;

/// <summary>
/// One instance handles a batch of walls. The providers and creators built in the constructor are
/// reused for every wall, and _settings is shared across calls, so a fixed number entered once
/// stays in effect.
/// </summary>
public class WallsSpliterBySpacingType
{
    /// <summary>
    /// Distance within which two points count as the same location. It is used when matching piece
    /// ends against the original wall's ends and against split grid points.
    /// </summary>
    private const double _tolerancePoints = 0.0001;

    private DocumentContainer _docH;
    private SplitSettings _settings;

    private IValueProvider<Wall, WallInfo> _wallInfoProvider;
    /// <summary>
    /// Injected strategy that decides where the cuts fall. An empty list rejects the wall.
    /// </summary>
    private IValueProvider<WallInfo, List<XYZ>> _splitPointsProvider;
    private IValueProvider<Tuple<WallInfo, List<XYZ>>, List<GridPlane>> _splitGridsProvider;
    private IValueProvider<Tuple<WallInfo, List<GridPlane>>, List<WallSplitInfo>> _wallSplitInfoProvider;
    private WallEndsCorrector _wallEndsCorrector;
    private IWallInsertsRestorer _insertsRestorer;
    private WallByProfileByVectorsCreator _wallByProfileByVectorsCreator;
    private InstanceOpeningsReinserter _instanceOpeningsReinserter;

    public WallsSpliterBySpacingType(DocumentContainer docH, IValueProvider<WallInfo, List<XYZ>> splitPointsProvider)
    {
        _docH = docH;

        // Loaded for the document's display unit system. PromptToEnterFixedNumber writes back to
        // these settings and saves them.
        _settings = SplitSettings.Open(_docH.Doc.DisplayUnitSystem);

        _wallInfoProvider = new WallInfoProvider(_docH, true);

        _splitPointsProvider = splitPointsProvider;
        _splitGridsProvider = new SplitGridPlanesProvider(_docH);

        _wallSplitInfoProvider = new WallSplitInfoProviderFactory().Construct(_docH);

        _wallEndsCorrector = new WallEndsCorrector(_docH);
        _wallByProfileByVectorsCreator = new WallByProfileByVectorsCreator(_docH);
        _insertsRestorer = new VerticallySplitedWallInsertsRestorer(_docH);

        _instanceOpeningsReinserter = new InstanceOpeningsReinserter(_docH);
    }


    /// <summary>
    /// Result is set to Succeeded when at least one wall was split and to Cancelled when the
    /// fixed-number prompt is dismissed; otherwise it keeps the value from construction. Walls
    /// rejected by a check are added to InvalidWalls together with the reason.
    /// </summary>
    public SplitResult SplitWalls(List<Wall> walls, SpacingType spacingType)
    {

        SplitResult res = new SplitResult();
        bool result = false;



        // The try wraps the whole loop. An exception for one wall therefore stops the remaining
        // walls, while walls already split keep the Succeeded result.
        try
        {
            if (spacingType == SpacingType.FixedNumber)
            {
                // This must run before the loop, because each WallInfo copies
                // _settings.SplitByFixedNumber, which the prompt updates.
                if (!PromptToEnterFixedNumber())
                {
                    res.Result = Result.Cancelled;
                    return res;
                }
            }

            foreach (Wall w in walls)
            {

                var wi = _wallInfoProvider.Provide(w);
                if (wi == null)
                {
                    res.InvalidWalls.Add(Tuple.Create(w, SplitResultEnum.NotSupported));
                    continue;
                }


                wi.SplitType = spacingType;

                // MaximumSpacing uses MaxStudSpacing, and every other type, FixedNumber included,
                // uses StudSpacing.
                wi.Spacing = spacingType == SpacingType.MaximumSpacing ? _settings.MaxStudSpacing : _settings.StudSpacing;

                // A spacing below the application's short-curve tolerance rejects the wall as
                // NoSpacing. FixedNumber is exempt from this check, so an unset spacing does not
                // block it.
                if (wi.Spacing < _docH.Doc.Application.ShortCurveTolerance && spacingType != SpacingType.FixedNumber)
                {
                    res.InvalidWalls.Add(Tuple.Create(w, SplitResultEnum.NoSpacing));
                    continue;
                }

                wi.MinWallLenght = _settings.MinWallLength;
                wi.SplitByFixedNumber = _settings.SplitByFixedNumber;

                var points = _splitPointsProvider.Provide(wi);
                if (points.IsEmpty())
                {
                    res.InvalidWalls.Add(Tuple.Create(w, SplitResultEnum.WallThinnerThenMinWallSize));
                    continue;
                }


                // Rejects the wall when SplitManager finds that any segment between the cut
                // points, with the split gap, would be shorter than MinWallLength.
                if (SplitManager.ExistShorterLineThenMinLength(_settings.MinWallLength, wi.WallProfile.ProfileCurve, points, wi.SplitGap))
                {
                    res.InvalidWalls.Add(Tuple.Create(w, SplitResultEnum.MinimumLengthIsNotMatch));
                    continue;
                }

                var sgps = _splitGridsProvider.Provide(new Tuple<WallInfo, List<XYZ>>(wi, points));
                // From this step on, an empty result skips the wall silently: it gets no
                // InvalidWalls entry and the result flag stays unchanged.
                if (sgps.IsEmpty())
                {
                    continue;
                }


                var wallSplitInfos = _wallSplitInfoProvider.Provide(new Tuple<WallInfo, List<GridPlane>>(wi, sgps));
                if (wallSplitInfos.IsEmpty())
                {
                    continue;
                }

                var createdWalls = CreateWallsFromSplitInfos(wi, wallSplitInfos);

                if (createdWalls.IsEmpty()) continue;

                // The links are written before the commit below, so they land in the same
                // transaction as the new pieces.
                SaveWallSplitInfo(wi, createdWalls);

                result = true;

                _docH.RegenerateDocument();

                // After regeneration the pieces are committed, and a fresh transaction with the
                // localized split name is opened, so opening reinsertion works on the committed
                // pieces.
                _docH.CommitTransaction(false, false);
                _docH.StartTransaction(Localization.GetString("docableMenuGroupSplit"), null);

                // The reinserter is limited to this wall's pieces. Reinsert runs only when the
                // original wall had openings.
                _instanceOpeningsReinserter.SetValidWallsForReinsert(createdWalls.Select(x => x.W).ToList());
                if (!wi.OriginalWallInfo.Inserts.Openings.IsNullOrEmptyIList())
                {
                    _instanceOpeningsReinserter.Reinsert(wi);
                }
            }



        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine("Unexpected error:", ex);
        }


        if (result)
        {
            res.Result = Autodesk.Revit.UI.Result.Succeeded;
        }

        return res;
    }

    /// <summary>
    /// Writes two records on each piece, both naming the original wall. The Start record carries
    /// SplitGap and the previous piece's UID; the End record carries a gap of 0 and the next
    /// piece's UID. For pieces A, B, C: A has no start neighbour and ends at B, B runs from A to C,
    /// and C starts at B with no end neighbour. An error on one piece is swallowed, and the other
    /// pieces are still written.
    /// </summary>
    private void SaveWallSplitInfo(WallInfo wallInfo, List<WallSplitResult> createdWallSplits
    )

    {
        for (int i = 0; i < createdWallSplits.Count; i++)
        {

            try
            {

                NordeRix.Revit.Extentions.BID.WallSplits.WallSplitPersitInformation info = new WallSplitPersitInformation();
                NordeRix.Revit.Extentions.BID.WallSplits.WallSplitPersitInfo wallSplitPersitInfo = new NordeRix.Revit.Extentions.BID.WallSplits.WallSplitPersitInfo();
                wallSplitPersitInfo.GapDistance = wallInfo.SplitGap;
                wallSplitPersitInfo.OriginalWallUID = wallInfo.OriginalWallInfo.UID;
                wallSplitPersitInfo.WallUID = createdWallSplits[i].W.UniqueId;
                if (i > 0)
                {
                    wallSplitPersitInfo.SplittedWallAfterGapUID = createdWallSplits[i - 1].W.UniqueId;
                }

                NordeRix.Revit.Extentions.BID.WallSplits.WallSplitPersitInfo wallSplitPersitInfoRight = new NordeRix.Revit.Extentions.BID.WallSplits.WallSplitPersitInfo();
                wallSplitPersitInfoRight.GapDistance = 0.0;
                wallSplitPersitInfoRight.OriginalWallUID = wallInfo.OriginalWallInfo.UID;
                wallSplitPersitInfoRight.WallUID = createdWallSplits[i].W.UniqueId;
                if (i != createdWallSplits.Count - 1)
                {
                    wallSplitPersitInfoRight.SplittedWallAfterGapUID = createdWallSplits[i + 1].W.UniqueId;
                }
                info.AddSplit(WallEndType.Start, wallSplitPersitInfo);
                info.AddSplit(WallEndType.End, wallSplitPersitInfoRight);
                WallSplitPersistance.SetWallSplitsInformation(createdWallSplits[i].W, info);

            }
            catch
            {
            }


        }

    }




    /// <summary>
    /// Shows an integer dialog seeded with the stored fixed number. On OK it stores and saves the
    /// entered number and returns true. Cancelling, closing the dialog or any exception returns
    /// false, which SplitWalls treats as a cancel.
    /// </summary>
    private bool PromptToEnterFixedNumber()
    {
        bool result = false;

        try
        {

            GetIntValueViewModel valuesVM = new GetIntValueViewModel(_settings.SplitByFixedNumber);
            GetIntValue presentation = new GetIntValue(valuesVM);


            presentation.Title = Localization.GetString("labelEnterSplitNumber", "Please enter split number");
            presentation.labelValue.Content = Localization.GetString("labelSplitNumber", "Split number");

            // ShowDialog returns a nullable bool, and closing the dialog without a choice gives
            // null, which is read here as false.
            result = presentation.ShowDialog().GetValueOrDefault();
            if (result)
            {
                _settings.SplitByFixedNumber = valuesVM.Number;
                _settings.Save();
            }

        }
        catch { }


        return result;
    }

    /// <summary>
    /// Picks the creation path from the original's location curve: an Arc takes the arc path, and
    /// any other curve takes the straight path. Inserts are restored only when pieces came back. An
    /// exception is logged, and the list is returned as it stood at that point.
    /// </summary>
    private List<WallSplitResult> CreateWallsFromSplitInfos(WallInfo wallInfo, List<WallSplitInfo> wallSplits)
    {
        var createdWalls = new List<WallSplitResult>();
        try
        {


            if (wallInfo.OriginalWallInfo.LC is Autodesk.Revit.DB.Arc)
            {
                createdWalls = CreateArcWallsFromSplitInfos(wallInfo, wallSplits);
            }
            else
            {
                createdWalls = CreateStraightWallsFromSplitInfos(wallInfo, wallSplits);
            }


            if (!createdWalls.IsNullOrEmptyIList())
            {
                _insertsRestorer.RestoreInserts(wallInfo, createdWalls);

            }
        }
        catch (Exception ex)
        {

            FileLogigng.WriteLine("CreateWallsFromSplitInfos horizontal extraction unexpected error", ex, Priority.Exception);
        }

        return createdWalls;
    }




    /// <summary>
    /// Returns either one result per split info or an empty list, because the sub-transaction is
    /// rolled back on any shortfall.
    /// </summary>
    private List<WallSplitResult> CreateStraightWallsFromSplitInfos(
        WallInfo wallInfo,
        List<WallSplitInfo> wallSplits)
    {
        var createdWalls = new List<WallSplitResult>();
        try
        {

            // Both levels must be read from the original before it is deleted a few lines below.
            var oldBaseLevel = wallInfo[BuiltInParameter.WALL_BASE_CONSTRAINT].P[wallInfo.WallElement] as Level;
            var oldTopLevel = wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[wallInfo.WallElement] as Level;


            // The original is deleted before any piece is created, in a sub-transaction that is
            // rolled back, giving the original back and no pieces, when any piece fails to build.
            _docH.StartSubTransaction(null);
            DocumentUtils.DeleteElement(_docH.Doc, wallInfo.OriginalWallInfo.Id);



            foreach (var wallSplitInfo in wallSplits)
            {


                try
                {
                    // Each piece is built from its vector profile with the original type, the
                    // original level and the profile normal. A null result is skipped, which
                    // leaves fewer pieces than split infos and so forces the rollback after the
                    // loop.
                    var newWall = _wallByProfileByVectorsCreator.Create(
                        wallSplitInfo.ProfileByV,
                        wallInfo.OriginalWallInfo.Type,
                        wallInfo.OriginalWallInfo.WallLevel,
                        false,
                        wallInfo.WallProfile.Normal);



                    if (newWall == null)
                    {
                        continue;
                    }

                    // Regeneration makes the location curve read next match the created wall.
                    _docH.RegenerateDocument();

                    var newCurve = newWall.GetLocationCurveCurveAsCopy();
                    var newSp = CurveUtils.GetEndPoint(newCurve, 0);
                    var newEp = CurveUtils.GetEndPoint(newCurve, 1);


                    // A copy of the piece's curve is kept on its split info for later steps.
                    wallSplitInfo.NewLC = newCurve.Clone();



                    // An end that matches neither original end and is not on the starting plane is
                    // an interior cut end, so joins there are disallowed. Any other end may join
                    // only when the original allowed joins at its start and the attached and
                    // connecting walls permit it.
                    if (!PointExtensions.ArePointsEqual(newSp, wallInfo.OriginalWallInfo.StartPoint, _tolerancePoints)
                        && !PointExtensions.ArePointsEqual(newSp, wallInfo.OriginalWallInfo.EndPoint, _tolerancePoints)
                        && !wallSplitInfo.IsPointOnStartingPlane(newSp))
                    {

                        WallUtilities.DisallowWallJoinAtEnd(newWall, WallEndType.Start);
                    }
                    else
                    {
                        WallUtilities.AllowWallJoinAtEnd(newWall, WallEndType.Start, wallInfo.OriginalWallInfo.StartJoinIsAllowed && wallInfo.IsConnectionAllowedOnEndByIsAttachedAndConnectingWalls(WallEndType.Start, wallSplitInfo));
                    }

                    // Same test for the end point, using the original's end-join flag.
                    if (!PointExtensions.ArePointsEqual(newEp, wallInfo.OriginalWallInfo.StartPoint, _tolerancePoints)
                      && !PointExtensions.ArePointsEqual(newEp, wallInfo.OriginalWallInfo.EndPoint, _tolerancePoints)
                      && !wallSplitInfo.IsPointOnStartingPlane(newEp))
                    {

                        WallUtilities.DisallowWallJoinAtEnd(newWall, WallEndType.End);
                    }
                    else
                    {
                        WallUtilities.AllowWallJoinAtEnd(newWall, WallEndType.End, wallInfo.OriginalWallInfo.EndJoinIsAllowed && wallInfo.IsConnectionAllowedOnEndByIsAttachedAndConnectingWalls(WallEndType.End, wallSplitInfo));
                    }






                    // When there is no top level, or the top is constrained to the base level, the
                    // piece is left unconnected with a height equal to the distance from the
                    // profile bottom to its top; for example, bottom z 0 and top z 10 give a
                    // height of 10. Otherwise the top is constrained to the old top level, with
                    // the offset measured downward.
                    if (oldTopLevel == null || oldTopLevel.UniqueId == oldBaseLevel.UniqueId)
                    {
                        wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall] = null;
                        var realHeight = wallSplitInfo.ProfileByV.BP.Bottom.DistanceTo(wallSplitInfo.ProfileByV.BP.Top);

                        wallInfo[BuiltInParameter.WALL_USER_HEIGHT_PARAM].P[newWall] = realHeight;
                    }
                    else
                    {
                        wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall] = oldTopLevel;
                        wallInfo[BuiltInParameter.WALL_TOP_OFFSET].P[newWall] = _wallByProfileByVectorsCreator.CalculateOffset(newWall, wallSplitInfo.ProfileByV, oldTopLevel, XYZ.BasisZ.Negate());
                    }

                    // The base offset is measured upward from the old base level. The bottom
                    // extension is copied from the original.
                    wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[newWall] = _wallByProfileByVectorsCreator.CalculateOffset(newWall, wallSplitInfo.ProfileByV, oldBaseLevel, XYZ.BasisZ);
                    wallInfo[BuiltInParameter.WALL_BOTTOM_EXTENSION_DIST_PARAM].P[newWall] = wallInfo[BuiltInParameter.WALL_BOTTOM_EXTENSION_DIST_PARAM].Value;



                    wallInfo.RestoreParameters(newWall);




                    // LeftP and RightP are the grid planes at either side of the piece. Each is
                    // null when the pre-split info or its plane is missing.
                    createdWalls.Add(new WallSplitResult(newWall, wallSplitInfo)
                    {
                        LeftP = wallSplitInfo.PreSplitInfo?.Gp0?.GridsPlane,
                        RightP = wallSplitInfo.PreSplitInfo?.Gp1?.GridsPlane,
                    });



                }
                catch (Exception ex)
                {

                    FileLogigng.WriteLine("CreateWallsFromSplitInfos unexpected error", ex, Priority.Exception);

                }

            }

            // The first argument is true when the counts differ. For example, 4 split infos but 3
            // built pieces rolls back, which restores the original and discards the pieces, and
            // the list is then cleared.
            _docH.CommitSubTransaction(createdWalls.Count != wallSplits.Count, false);
            if (createdWalls.Count != wallSplits.Count)
            {
                createdWalls.Clear();
            }
        }
        catch (Exception ex)
        {
            // Any failure outside the per-piece try also rolls back and returns an empty list.
            _docH.CommitSubTransaction(true, false);
            createdWalls.Clear();
            FileLogigng.WriteLine("CreateWallsFromSplitInfos unexpected error", ex, Priority.Exception);
        }

        return createdWalls;
    }

    /// <summary>
    /// Builds the pieces along the arc segments and records the ends that lie on cut planes. In
    /// later transactions it disallows joins on those ends, shortens each by half the gap, and then
    /// corrects the ends against nearby walls.
    /// </summary>
    private List<WallSplitResult> CreateArcWallsFromSplitInfos(
        WallInfo wallInfo,
        List<WallSplitInfo> wallSplits)
    {
        var createdWalls = new List<WallSplitResult>();
        try
        {


            // Each entry holds a piece, one of its ends and the distance to shorten that end (half
            // the split gap). SetAllowJoinAtEnd fills the list.
            var disallowJoins = new List<Tuple<Wall, WallEndType, double>>();

            // The counter marks the first and last piece for IsStartWall and IsEndWall.
            int counter = 0;
            var oldBaseLevel = wallInfo[BuiltInParameter.WALL_BASE_CONSTRAINT].P[wallInfo.WallElement] as Level;
            var oldTopLevel = wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[wallInfo.WallElement] as Level;

            // All pieces share one sub-transaction, rolled back after the loop, giving the
            // original back and no pieces, when any piece fails to build.
            _docH.StartSubTransaction(null);

            foreach (var wallSplitInfo in wallSplits)
            {

                try
                {
                    // The original is deleted by the first piece; later pieces find it gone.
                    DocumentUtils.DeleteElement(_docH.Doc, wallInfo.OriginalWallInfo.Id);



                    // Each piece is created on its own segment curve, with the original's type,
                    // level, height, offset and flip state.
                    var newWall = WallUtilities.NewWall(_docH.Doc, wallSplitInfo.SplitProfileCurve, wallInfo.OriginalWallInfo.Type, wallInfo.OriginalWallInfo.WallLevel, wallInfo.OriginalWallInfo.Height, wallInfo.OriginalWallInfo.Offset, wallInfo.OriginalWallInfo.IsFlipped, false);

                    if (newWall == null)
                    {
                        continue;
                    }
                    var newCurve = newWall.GetLocationCurveCurveAsCopy();
                    var newSp = CurveUtils.GetEndPoint(newCurve, 0);
                    var newEp = CurveUtils.GetEndPoint(newCurve, 1);


                    wallSplitInfo.NewLC = newCurve.Clone();

                    // Join settings are applied only when the resulting location curve is an Arc.
                    if (newCurve is Autodesk.Revit.DB.Arc)
                    {
                        SetAllowJoinAtEnd(newWall, wallInfo.OriginalWallInfo, newSp, WallEndType.Start, wallSplitInfo.StartIsNewEnd, wallSplitInfo.OriginalWallSplitGridPlanes, wallInfo.SplitGap, ref disallowJoins, wallInfo.OriginalWallInfo.StartJoinIsAllowed);
                        SetAllowJoinAtEnd(newWall, wallInfo.OriginalWallInfo, newEp, WallEndType.End, wallSplitInfo.EndIsNewEnd, wallSplitInfo.OriginalWallSplitGridPlanes, wallInfo.SplitGap, ref disallowJoins, wallInfo.OriginalWallInfo.EndJoinIsAllowed);
                    }




                    _docH.RegenerateDocument();

                    // Without a vector profile, parameters are restored from the original using
                    // the split profile. Otherwise the same height and offset rule as the straight
                    // path applies, without copying the bottom extension.
                    if (wallSplitInfo.ProfileByV == null)
                    {
                        wallInfo.OriginalWallInfo.RestoreParameters(newWall, wallSplitInfo.SplitProfile);
                    }
                    else
                    {
                        if (oldTopLevel == null || oldTopLevel.UniqueId == oldBaseLevel.UniqueId)
                        {
                            wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall] = null;
                            var realHeight = wallSplitInfo.ProfileByV.BP.Bottom.DistanceTo(wallSplitInfo.ProfileByV.BP.Top);

                            wallInfo[BuiltInParameter.WALL_USER_HEIGHT_PARAM].P[newWall] = realHeight;
                        }
                        else
                        {
                            wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall] = oldTopLevel;
                            wallInfo[BuiltInParameter.WALL_TOP_OFFSET].P[newWall] = _wallByProfileByVectorsCreator.CalculateOffset(newWall, wallSplitInfo.ProfileByV, oldTopLevel, XYZ.BasisZ.Negate());
                        }


                        wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[newWall] = _wallByProfileByVectorsCreator.CalculateOffset(newWall, wallSplitInfo.ProfileByV, oldBaseLevel, XYZ.BasisZ);

                        wallInfo.RestoreParameters(newWall);
                    }


                    createdWalls.Add(new WallSplitResult(newWall, wallSplitInfo)
                    {
                        LeftP = wallSplitInfo.PreSplitInfo?.Gp0?.GridsPlane,
                        RightP = wallSplitInfo.PreSplitInfo?.Gp1?.GridsPlane,
                        IsStartWall = counter == 0,
                        IsEndWall = counter + 1 == wallSplits.Count,
                    });
                }
                catch (Exception ex)
                {

                    FileLogigng.WriteLine("Unexpected error:", ex, Priority.Exception);

                }


                counter++;
            }

            // Same all-or-nothing rule as the straight path: a count mismatch rolls back and
            // clears the list.
            _docH.CommitSubTransaction(createdWalls.Count != wallSplits.Count, false);
            if (createdWalls.Count != wallSplits.Count)
            {
                createdWalls.Clear();
            }



            if (!createdWalls.IsNullOrEmptyIList())
            {
                // The pieces are committed first. The new transaction carries
                // SplitWallsFailuresPreprocessor for the failures the join and length changes
                // below may raise.
                _docH.CommitTransaction(false, false);
                _docH.StartTransaction(Localization.GetString("docableMenuGroupSplit"), new SplitWallsFailuresPreprocessor());

                // Cut ends that were allowed to join when created are disallowed now.
                disallowJoins.ForEach(x => { x.Item1.DisallowWallJoinAtEnd(x.Item2); });


                _docH.RegenerateDocument();


                if (wallInfo.WallProfile.ProfileCurve is Autodesk.Revit.DB.Arc)
                {
                    // Each recorded end is shortened by half the gap. When both pieces at a cut
                    // are recorded, a gap of 0.2 shortens each by 0.1, leaving 0.2 between them.
                    // The end type is passed as its integer value.
                    disallowJoins.ForEach(x => { x.Item1.MakeWallShorter((int)x.Item2, x.Item3); });
                }

                _docH.RegenerateDocument();

                // This is committed once more, and in a fresh transaction each piece's ends are
                // corrected against nearby walls. A failure on one piece is ignored and the rest
                // continue.
                _docH.CommitTransaction(false, false);
                _docH.StartTransaction(Localization.GetString("docableMenuGroupSplit"), new SplitWallsFailuresPreprocessor());


                for (int i = 0; i < createdWalls.Count; i++)
                {
                    try
                    {
                        _wallEndsCorrector.CorrectEndsByNearbyWalls(createdWalls[i].W);
                    }
                    catch
                    {


                    }


                }

            }

        }
        catch (Exception ex)
        {

            FileLogigng.WriteLine("CreateArcWallsFromSplitInfos extraction unexpected error", ex, Priority.Exception);
        }

        return createdWalls;
    }

    /// <summary>
    /// Sets the join rule at one end of a piece and returns whether joining is allowed there. The
    /// cases are checked in order: an end on a split grid point, then an end on either original
    /// end, then the original's flag for this end. The isNewEnd argument is not read. Entries are
    /// added to the caller's disalowJoins list.
    /// </summary>
    public static bool SetAllowJoinAtEnd(Wall newWall,
        OriginalWallInformation originalWallInfo,
        XYZ endPoint,
        WallEndType endType,
        bool isNewEnd,
        List<GridPlane> originalWallSplitGridPlanes,
        double splitGap,
        ref List<Tuple<Wall, WallEndType, double>> disalowJoins,
        bool endJoinAllowedOriginal)
    {
        var joinIsAllowOnModifiedEnd = true;

        // An end on a split grid point is queued for a later disallow and for shortening by half
        // the gap. For now its join is allowed, and the method returns true.
        if (originalWallSplitGridPlanes.Any(x => x.GridPoint.IsTwoPointsEqualByDoubleComparison(endPoint, _tolerancePoints)))
        {
            disalowJoins.Add(Tuple.Create(newWall, endType, splitGap / 2.0));
            newWall.AllowWallJoinAtEnd(endType);
        }
        else if (
        endPoint.IsTwoPointsEqualByDoubleComparison(originalWallInfo.StartPoint, _tolerancePoints)
        || endPoint.IsTwoPointsEqualByDoubleComparison(originalWallInfo.EndPoint, _tolerancePoints)
        )
        {
            // An end at the original wall's start or end follows the original's join rule at that
            // point.
            joinIsAllowOnModifiedEnd = originalWallInfo.IsJoinAllowedAtPoint(endPoint);
            newWall.AllowWallJoinAtEnd(endType, joinIsAllowOnModifiedEnd);
        }
        else if (endJoinAllowedOriginal)
        {
            newWall.AllowWallJoinAtEnd(endType);

        }
        else
        {
            joinIsAllowOnModifiedEnd = false;
            newWall.DisallowWallJoinAtEnd(endType);
        }

        return joinIsAllowOnModifiedEnd;
    }
}
