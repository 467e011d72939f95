/*
 * Drives the interlock split commands. The constructor loads the current split configuration and
 * builds a rules engine around it and around the schema store that records interlocks on walls.
 * AddInterlockForWallEnds tries every pair of selected straight walls, commits each successful
 * pair separately and feeds the replaced walls into later pairs. UpdateWallEnd reworks one already
 * interlocked wall end together with its recorded partner. Both turn walls into WallInfo with a
 * freshly initialised straight profile and, after a successful engine run, write the applied
 * configuration onto each updated wall.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using NordeRix.ElementExtentions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.BuisnessLogic.RepositoryProviders;
using NordeRix.Revit.SmartWalls.BuisnessLogic.Selection;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.UI.InterlockSplit;
using NordeRix.Revit.SmartWalls.UI.ViewModels.InterlockingViewModels;
using NordeRix.Utilities;
using NordeRix.ElementUtils;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingRules;
using NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers.PofilesJoin;
using NordeRix.Geometry.Extensions;
using NordeRix.Utilities.GenericUtils;
using NordeRix.ElementUtils.SelectionFilter;
using Autodesk.Revit.UI;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Linq;
using WallUtils = NordeRix.ElementUtils.WallUtils;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking;

internal class WallsInterlockSplitManager
{
    private DocumentContainer _docH;
    private WallInfoProvider _wallInfoProvider;
    private InterlockingRulesEngine _interlockingRulesEngine;
    /// <summary>
    /// Read once at construction, and the rules engine is built with this same instance.
    /// </summary>
    private readonly WallEndInterlockConfiguration _config;
    private InterlockingSplitSchemaProvider _interlockingSplitSchemaProvider;

    public WallsInterlockSplitManager(DocumentContainer docH)
    {
        _docH = docH;
        _wallInfoProvider = new WallInfoProvider(_docH, true);
        _config = InterlockingSplitSettingsRepositoryProvider.GetCurrentConfig();
        _interlockingSplitSchemaProvider = new InterlockingSplitSchemaProvider(_docH);

        _interlockingRulesEngine = new WallsInterlockingChainFactory(_docH, _config, _interlockingSplitSchemaProvider).Construct();
    }

    /// <summary>
    /// Returns Succeeded when at least one pair was interlocked and Failed otherwise, including
    /// after any exception, which is logged.
    /// </summary>
    public Result AddInterlockForWallEnds()
    {
        Result result = Result.Failed;
        try
        {
            bool fromSelection = false;
            var selectedWalls = WallSelectionManager.GetSpecificNumberOfWallsOrPrompt(
                _docH.UiDoc,
                Localization.GetString("messageSelectWall"),
                new StraightWallSelectionFilter(StraightWallSelectionFilter.IsStraightWall),
                2,
                ref fromSelection,
                true
                );

            var solvedConnections = new List<string>();

            // Fewer than two walls ends the command as Failed.
            if (!CollectionUtils.IsNullOrEmptyIList(selectedWalls) && selectedWalls.Count > 1)
            {
                var isSuccesfull = false;
                for (int i = 0; i < selectedWalls.Count; i++)
                {
                    for (int j = 0; j < selectedWalls.Count; j++)
                    {
                        // The key encodes the pair in either order, so a solved (i, j) stops (j, i).
                        string visiting = i < j ? $"{i}:{j}-{j}:{i}" : $"{j}:{i}-{i}:{j}";
                        if (i == j || solvedConnections.Any(x => x == visiting))
                            continue;

                        var walls = ConvertToWallInfos(new List<Wall> { selectedWalls[i], selectedWalls[j] });

                        // A pair where either wall lacks a vector profile is skipped without being
                        // marked solved.
                        if (!walls.All(x => x.WallProfile?.ProfileByVectors is not null))
                        {
                            continue;
                        }

                        string w1Id = selectedWalls[i].UniqueId;
                        string w2Id = selectedWalls[j].UniqueId;

                        var iterlockStatus = _interlockingRulesEngine.Calculate(new InterlockingRuleArgs(walls));

                        // A null result leaves the pair unsolved, so the reversed order (j, i) is
                        // still tried.
                        if (iterlockStatus == null)
                            continue;
                        solvedConnections.Add(visiting);

                        SaveInterlockingInformation(iterlockStatus);

                        // Each updated wall is matched back to its source by UniqueId, so the list
                        // slot holds the new element and later pairs that involve it use the
                        // current wall.
                        if (iterlockStatus.UpdatedWalls[0].CreatedFromWallInfo.Guid == w1Id)
                        {
                            selectedWalls[i] = iterlockStatus.UpdatedWalls[0].W;
                        }
                        else if (iterlockStatus.UpdatedWalls[0].CreatedFromWallInfo.Guid == w2Id)
                        {
                            selectedWalls[j] = iterlockStatus.UpdatedWalls[0].W;
                        }

                        if (iterlockStatus.UpdatedWalls[1].CreatedFromWallInfo.Guid == w1Id)
                        {
                            selectedWalls[i] = iterlockStatus.UpdatedWalls[1].W;
                        }
                        else if (iterlockStatus.UpdatedWalls[1].CreatedFromWallInfo.Guid == w2Id)
                        {
                            selectedWalls[j] = iterlockStatus.UpdatedWalls[1].W;
                        }

                        isSuccesfull = true;

                        // The document is regenerated before the commit so the next pair reads
                        // updated geometry. The transaction is then reopened with
                        // SplitWallsFailuresPreprocessor, so each solved pair becomes its own
                        // committed step.
                        _docH.RegenerateDocument();
                        _docH.CommitTransaction(false, false);
                        _docH.StartTransaction(Localization.GetString("cSplitByInterlockingSettings"), new SplitWallsFailuresPreprocessor(), null);
                    }
                }

                result = isSuccesfull ? Result.Succeeded : Result.Failed;
            }
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine("Unexpected error:", ex);
        }
        return result;
    }

    private List<WallInfo> ConvertToWallInfos(List<Wall> walls)
    {
        List<WallInfo> wallInfos = new List<WallInfo>();

        walls.ForEach(wall =>
        {
            wallInfos.Add(ConvertToWallInfo(wall));
        });

        return wallInfos;
    }
    /// <summary>
    /// The provider's profile is replaced with a StraightWallProfile built from the element, which
    /// is initialised before the profile openings are added.
    /// </summary>
    private WallInfo ConvertToWallInfo(Wall wall)
    {
        WallInfo wi = _wallInfoProvider.Provide(wall);

        wi.WallProfile = new StraightWallProfile(wi.WallElement);

        (wi.WallProfile as StraightWallProfile).InitProfile();

        wi.IncludeProfileOpenings();

        return wi;
    }
    /// <summary>
    /// Stores each updated wall's applied configuration in the schema on that wall; the pick
    /// filters IsWall and AllowWallByReferenceAndPoint later read this data.
    /// </summary>
    private void SaveInterlockingInformation(InterlockingRuleResult calculationResult)
    {
        foreach (var updatedWall in calculationResult.UpdatedWalls)
        {
            _interlockingSplitSchemaProvider.Provide().SaveInfo(updatedWall.W, updatedWall.AppliedConfig);
        }
    }
    /// <summary>
    /// The user picks a wall end, and Both or WrongEnd is rejected. The partner is looked up
    /// through the ConnectedTo element stored in that end's applied settings, and a partner that no
    /// longer resolves to a wall fails the command. Modify runs with updateType, and its result is
    /// saved only when it is not null. Exceptions are logged and give Failed.
    /// </summary>
    public Result UpdateWallEnd(InterlockUpdateType updateType)
    {
        Result result = Result.Failed;

        try
        {
            Wall clickedWall = WallSelectionManager.GetWallAndWallEnd(_docH.UiDoc, out WallUtils.WallEndType wallEnd, new PredicateSelectionFilter(IsWall, AllowWallByReferenceAndPoint));

            if (clickedWall is null || wallEnd == WallUtils.WallEndType.WrongEnd || wallEnd == WallUtils.WallEndType.Both)
            {
                return result;
            }

            WallInfo clickedInfo = ConvertToWallInfo(clickedWall);

            clickedInfo.InterlockingWallEndType = wallEnd;

            var appliedInterlock = clickedInfo.AppliedInterlockingSettings.GetEndSettings(wallEnd);
            Wall connectedSelectedWall = _docH.GetElement(appliedInterlock.ConnectedTo.UniqueId) as Wall;

            if (connectedSelectedWall is null)
            {
                return result;
            }

            WallInfo connectedInfo = ConvertToWallInfo(connectedSelectedWall);

            var interlockingStatusArgs = new InterlockingRuleArgs(new List<WallInfo> { clickedInfo, connectedInfo }, updateType);
            var calculationResult = _interlockingRulesEngine.Modify(interlockingStatusArgs);

            if (calculationResult != null)
            {
                SaveInterlockingInformation(calculationResult);
            }

            result = calculationResult != null ? Result.Succeeded : Result.Failed;
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine("Unexpected error:", ex);
        }
        return result;
    }

    /// <summary>
    /// Element filter for the pick: only walls that already carry interlock schema info can be
    /// chosen.
    /// </summary>
    public bool IsWall(Element e)
    {
        return _interlockingSplitSchemaProvider.Provide().HasInfo(e) && e is Wall;
    }

    /// <summary>
    /// Reference filter for the pick: the hovered end must be a single end, neither Both nor
    /// WrongEnd, that the wall's stored interlock info reports as valid.
    /// </summary>
    public bool AllowWallByReferenceAndPoint(Reference r, XYZ position)
    {
        Wall wall = WallSelectionManager.GetWallAndWallEnd(_docH.UiDoc, r, out WallUtils.WallEndType wallEnd);
        return wall is not null
            && wallEnd != WallUtils.WallEndType.WrongEnd
            && wallEnd != WallUtils.WallEndType.Both
            && _interlockingSplitSchemaProvider.Provide().GetInfo(wall).IsValidEnd(wallEnd);
    }
}
