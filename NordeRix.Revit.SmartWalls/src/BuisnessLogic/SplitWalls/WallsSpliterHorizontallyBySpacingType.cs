/*
 * Splits Revit walls horizontally into stacked walls, using levels or reference planes the user
 * picks, or planes computed per wall from spacing settings. SplitWalls chooses the plane source by
 * spacing type. The datum-plane path keeps horizontal planes inside the walls' vertical extent,
 * asks the user to choose, and hands each wall with its own filtered planes to
 * CreateSplitsForWallInfo. That method gets split infos, builds a new wall per piece in
 * CreateWallsFromSplitInfos, restores inserts, applies half-gap offsets and reinserts openings.
 * All helpers share one DocumentContainer, whose current transaction the split commits midway
 * before starting a new one, leaving a transaction open afterwards.
 */
#nullable disable
using Ac.Mui;
using NordeRix.BimCore.Filtering;
using NordeRix.BimCore.Filtering.SelectionFilters;
using NordeRix.BimCore.Models.BimElement;
using NordeRix.Common.Filtering.Interfaces;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.ExtensionMethods;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.Geometry.GeometryInfos;
using NordeRix.LoggingUtility;
using NordeRix.Revit.Extentions.Utilities;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider;
using NordeRix.Revit.SmartWalls.Classes;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.UI.HorizontalSplitPlanesSelection;
using NordeRix.Revit.SmartWalls.UI.ViewModels;
using NordeRix.SplitExtentions.Enums;
using NordeRix.Utilities;
using NordeRix.Utilities.Extensions;
using NordeRix.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using System.Text;
using ElementId = Autodesk.Revit.DB.ElementId;
using GridPlane = NordeRix.ElementUtils.GridUtils.GridPlane;
using WallUtils = NordeRix.ElementUtils.WallUtils;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;

/// <summary>
/// Holds one set of helpers per document container; the level list is read on first use and kept
/// for the object's lifetime, so levels created afterwards are not seen by later splits.
/// </summary>
public class WallsSpliterHorizontallyBySpacingType
{
    /// <summary>
    /// Document context container
    /// </summary>
    private DocumentContainer _docH;

    /// <summary>
    /// Provides wall informations
    /// </summary>
    private IValueProvider<Wall, WallInfo> _wallInfoProvider;

    /// <summary>
    /// All levels "cache"
    /// </summary>
    private List<Level> _allLevels;

    /// <summary>
    /// Used to restore inserts
    /// </summary>
    private IWallInsertsRestorer _insertsRestorer;

    /// <summary>
    /// Concrete wall split info provider
    /// </summary>
    private Providers.WallSplitInfoProvider.Providers.HorizontalWallSplitInfoProvider _wallSplitInfoProvider;

    /// <summary>
    /// Used to create wall by profile and vectors
    /// </summary>
    private WallByProfileByVectorsCreator _wallByProfileByVectorsCreator;

    /// <summary>
    /// Used to reinsert openings which are based on instances
    /// </summary>
    private InstanceOpeningsReinserter _instanceOpeningsReinserter;

    /// <summary>
    /// Default ctor
    /// </summary>
    /// <param name="docH"></param>
    public WallsSpliterHorizontallyBySpacingType(DocumentContainer docH)
    {
        // Every helper below receives this same container, so all of them act on the same document
        // as this class.
        _docH = docH;
        _wallInfoProvider = new WallInfoProvider(_docH, true);
        _insertsRestorer = new HorizontallySplitedWallInsertsRestorer(_docH);
        _wallSplitInfoProvider = new Providers.WallSplitInfoProvider.Providers.HorizontalWallSplitInfoProvider(_docH);
        _wallByProfileByVectorsCreator = new(_docH);
        _instanceOpeningsReinserter = new InstanceOpeningsReinserter(_docH);
    }

    /// <summary>
    /// Splits walls by given spacing type 
    /// </summary>
    /// <param name="walls"></param>
    /// <param name="spacingType"></param>
    /// <returns></returns>
    public SplitResult SplitWalls(List<Wall> walls, SpacingType spacingType)
    {
        // Stays a default result when the spacing type matches none of the three handled cases;
        // the handlers set Result to Succeeded only when at least one split wall was produced.
        SplitResult result = new();
        switch (spacingType)
        {
            //If horizontal datum planes were chosen
            case SpacingType.HorizontalDatumPlanes:
                // Levels and reference planes share one path and differ only by the category
                // passed, which later also picks the dialog title and the naming rules.
                result = SplitWallsByDatumPlanes(walls, BuiltInCategory.OST_Levels, spacingType);
                break;

            //If reference planes were chosen
            case SpacingType.ReferencePlanes:
                result = SplitWallsByDatumPlanes(walls, BuiltInCategory.OST_CLines, spacingType);
                break;


            // This path asks the user nothing and takes planes from a points-based provider,
            // computed separately for each wall.
            case SpacingType.HorizontalPointsHorizontallyDependent:
                result = SplitWallsByHorizontally(walls, spacingType);
                break;
        }

        // Any non-blank message (invalid spacing, no planes, planes out of bounds) is shown as a
        // warning, and the result is still returned to the caller.
        if (!string.IsNullOrWhiteSpace(result?.Message))
        {
            MessageBoxUtilities.ShowMessage1(result?.Message, System.Windows.Forms.MessageBoxIcon.Warning, true, false);
        }

        return result;
    }

    /// <summary>
    /// Splits given walls by horizontally
    /// vertically equal or dependent vertical spacing
    /// </summary>
    /// <param name="walls"></param>
    /// <returns></returns>
    private SplitResult SplitWallsByHorizontally(List<Wall> walls, SpacingType spacingType)
    {
        SplitResult result = new();
        try
        {
            // The provider's Settings decide which spacing value each wall's horizontal gap is
            // compared against; its Provide call then yields the planes for one wall.
            var horPlanesProv = new Providers.DatumPlanesByElements.HorizontalDatumPlanesByPointsProvider(_docH);
            double panelSpacing = 0;

            //Max spacing is used 
            if(horPlanesProv.Settings.Layout == SpacingType.VerticallyEqual)
            {
                panelSpacing = horPlanesProv.Settings.MaxSpacing;
            }
            //Spacing is used
            else
            {
                panelSpacing = horPlanesProv.Settings.Spacing; 
            }

            // Zero or negative spacing stops the whole run before any wall is touched, returning
            // only the localized message.
            if(panelSpacing.IsLessOrEqual(0))
            {
                result.Message = Localization.GetString("messageInvalidSpacing");
                return result;
            }

            List<WallSplitResult> splits = new();
            foreach (var wall in walls)
            {
                try
                {
                    var wallInfo = _wallInfoProvider.Provide(wall);

                    if (wallInfo is not null)
                    {
                        // A wall whose horizontal split gap is equal to or larger than the panel
                        // spacing is skipped and logged, because the gap would fill at least a
                        // whole panel. For example, a gap of 0.1 with spacing 0.1 is skipped,
                        // while a gap of 0.05 is split.
                        if (wallInfo.SplitGapHorizontal.IsDoubleEqual(panelSpacing) || wallInfo.SplitGapHorizontal > panelSpacing)
                        {
                            FileLogigng.WriteLine($"Horizontal split gap {wallInfo.SplitGapHorizontal} is more than panel spacing {panelSpacing}");

                            continue;
                        }

                        // Planes are computed from each wall's own info, so walls can get
                        // different sets; an empty set leaves that wall as it is.
                        var horizontalPlanes = horPlanesProv.Provide(wallInfo);

                        if (!horizontalPlanes.IsNullOrEmptyIList())
                        {
                            splits.AddRange(CreateSplitsForWallInfo(wallInfo, horizontalPlanes));
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure on one wall is logged and the loop carries on with the next wall.
                    FileLogigng.WriteLine("Wall info extraction unexpected error", e);
                }
            }

            // Success means at least one split wall was created; when none was, Result keeps its
            // default and no message is set.
            if(!splits.IsNullOrEmptyIList())
            {
                result.Result = Autodesk.Revit.UI.Result.Succeeded;
            }
        }
        catch (Exception e)
        {
            FileLogigng.WriteLine("SplitWallsByHorizontally unexpected error:", e);
        }

        return result;
    }

    /// <summary>
    /// Splits given walls by horizontal planes of given category
    /// </summary>
    /// <param name="walls"></param>
    /// <param name="datumPlaneCategory"></param>
    /// <returns></returns>
    private SplitResult SplitWallsByDatumPlanes(List<Wall> walls, BuiltInCategory datumPlaneCategory, SpacingType spacingType)
    {
        SplitResult result = new();

        try
        {
            //Getting all elements of given category
            var horizontalDatumPlanesProvider = new Providers.DatumPlanesByElements.HorizontalDatumPlanesByCategoryProvider(_docH);
            // Candidates come from every element of the category in the document, not from the
            // current selection.
            var horizontalPlanes = horizontalDatumPlanesProvider.Provide(datumPlaneCategory);

            //Filtering out wrong elements
            if (!horizontalPlanes.IsNullOrEmptyIList())
            {
                //Filtering out all non-horizontal planes
                if (!horizontalPlanes.IsNullOrEmptyIList())
                {
                    // Keeps only planes whose normal is parallel to Z within 0.0001 in either
                    // direction, so downward-facing horizontal planes stay too.
                    horizontalPlanes.RemoveAll(x => !x.P.Normal.AreEqualInAnyDirection(XYZ.BasisZ, 0.0001));
                }

                //Filtering out planes out of wall bounds
                if (!horizontalPlanes.IsNullOrEmptyIList())
                {
                    // Drops planes that do not cut the combined vertical extent of all given walls
                    // before the user sees the list.
                    horizontalPlanes = FilterOutOutOfWallBoundsPlanes(walls, horizontalPlanes);
                }

                //If horizontal planes found 
                if (!horizontalPlanes.IsNullOrEmptyIList())
                {
                    //Prompting user to select single (or) multiple horizontal datum planes
                    horizontalPlanes = PromptToSelectPlanesForSplit(horizontalPlanes, datumPlaneCategory);

                    //If planes selected
                    if (!horizontalPlanes.IsNullOrEmptyIList())
                    {
                        //Moving all planes to the top for a model
                        horizontalPlanes.ForEach(hp => hp.OffsetPlane());

                        //Updating filtering of planes out of bounds
                        horizontalPlanes = FilterOutOutOfWallBoundsPlanes(walls, horizontalPlanes);

                        // Planes are offset after selection and then filtered again against the
                        // walls, because the offset may move a chosen plane outside their vertical
                        // extent. If none survives, the out-of-bounds message is set. If the user
                        // chose nothing, no message is set and Result stays default.
                        if (!horizontalPlanes.IsNullOrEmptyIList())
                        {
                            // All walls are passed the same plane list; that method refilters it
                            // against each wall's own bounds.
                            var wallsByPlanesSplits = SplitWallsByHorizontalPlanes(walls, horizontalPlanes);

                            //Result handling
                            if (!wallsByPlanesSplits.IsNullOrEmptyIList())
                            {
                                result.Result = Autodesk.Revit.UI.Result.Succeeded;
                            }
                        }
                        else
                        {
                            result.Message = Localization.GetString("messageHorizontalPlanesOutOfBounds");
                        }
                    }
                }
                else
                {
                    // Reached when elements of the category exist but none gives a horizontal
                    // plane inside the walls' extent; the category name fills the localized
                    // format.
                    result.Message = string.Format(Localization.GetString("messageNoHorizontalPlanesOfCategory"),
                         CategoryUtils.GetCategory(_docH.Doc, datumPlaneCategory).Name);
                }
            }
            else
            {
                // Reached when the provider returns no planes at all for the category.
                result.Message = string.Format(Localization.GetString("messageNoElementsOfCategory"),
                    CategoryUtils.GetCategory(_docH.Doc, datumPlaneCategory).Name);
            }
        }
        catch (Exception e)
        {
            // Errors from the provider, the dialog or the split are logged, and a result with no
            // message and default Result is returned.
            FileLogigng.WriteLine("SplitWallsByDatumPlanes unexpected error", e);
        }

        return result;
    }

    /// <summary>
    /// Returns the planes that cross the vertical range spanned by the given walls' bounding boxes.
    /// The box corners, ordered along Z, define a vertical test segment, and a plane is kept only
    /// when it meets that segment strictly between its ends. For walls spanning Z 0 to 3, a plane
    /// at 1.5 is kept and a plane at 3 is dropped and logged. An exception, including an empty
    /// point list when no wall yields a bounding box, returns an empty list.
    /// </summary>
    private List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> FilterOutOutOfWallBoundsPlanes(List<Wall> walls, 
        List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> horizontalPlanes)
    {
        List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> result = new();

        try
        {
            List<XYZ> allPoints = new();

            //Extracting bounding box points
            foreach (Wall wall in walls)
            {
                var bBox = BoundingBoxUtils.GetBoundingBox(wall);

                if (bBox is not null)
                {
                    allPoints.Add(bBox.Min);
                    allPoints.Add(bBox.Max);
                }
                else
                {
                    FileLogigng.WriteLine($"Could not extract bounding box for wall with Id {wall.Id.IntOrLong()}");
                }
            }

            //Ordering
            allPoints = allPoints.OrderPoints(XYZ.BasisZ);

            //Extracting horizontal line
            XYZ firstPoint = allPoints[0];
            // Projects the first point onto the horizontal plane through the last point, giving a
            // vertical segment at one plan location that spans the full Z range, however the
            // corners lie in plan.
            XYZ secondPoint = allPoints[0].GetOnPlane(allPoints.Last().NewPlane(XYZ.BasisZ));

            Curve horLine = PointExtensions.NewLine(firstPoint, secondPoint);

            //Filtering out planes
            foreach (var horPlane in horizontalPlanes)
            {
                XYZ pointOnLine = horPlane.P.Intersect(horLine);

                // A plane level with the very bottom or top of the walls meets the segment only at
                // an end and is rejected, just like a plane with no intersection.
                if (pointOnLine is not null && !pointOnLine.ArePointsEqual(firstPoint) &&
                    !pointOnLine.ArePointsEqual(secondPoint))
                {
                    result.Add(horPlane);
                }
                else
                {
                    FileLogigng.WriteLine($"Plane from element with Id {horPlane.E.E.Id.IntOrLong()} is out of selected wall bounds");
                }
            }
        }
        catch (Exception e)
        {
            FileLogigng.WriteLine("DatumPlanes filtering unexpected error", e);
        }

        return result;
    }

    /// <summary>
    /// Prompts user to select horizontal planes
    /// </summary>
    /// <param name="horizontalPlanes"></param>
    /// <returns></returns>
    private List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> PromptToSelectPlanesForSplit(List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> horizontalPlanes, BuiltInCategory bic)
    {
        // Orders the candidates by elevation, shows them in a dialog and returns the user's
        // choice, either ticked in the list or picked in the model. A cancelled dialog or an error
        // returns an empty list.
        List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> result = new();
        try
        {
            //Sorting according global Z coordinate
            horizontalPlanes = horizontalPlanes.OrderBy(x => x.P.Origin
                .DistanceTo(PointExtensions.NewPlane(XYZ.Zero, XYZ.BasisZ), false,
                1, -1)).ToList();

            //Creating horizontal plane view models
            List<HorizontalPlaneViewModel> horPlaneVms = new();
            foreach (Providers.DatumPlanesByElements.HorizontalSplitDatumPlane hp in horizontalPlanes)
            {
                // Reference planes with a blank DATUM_TEXT name are left out of the dialog. The
                // remaining ones are labelled with that name, while levels keep the view model's
                // own naming.
                if(bic == BuiltInCategory.OST_CLines && string.IsNullOrWhiteSpace(hp.E.E.GetParameter(BuiltInParameter.DATUM_TEXT).GetParameterValueAsStringNotNullable()))
                {
                    continue;
                }

                HorizontalPlaneViewModel horPlaneVm = new(hp);

                if(bic == BuiltInCategory.OST_CLines)
                {
                    horPlaneVm.Name = hp.E.E.GetParameter(BuiltInParameter.DATUM_TEXT).GetParameterValueAsStringNotNullable(hp.E.E.Name);
                }

                horPlaneVms.Add(horPlaneVm);
            }

            //Horizontal-planes-selection view model initialization
            List<BuiltInCategory> bics = new()
            {
                bic
            };
            // The single-category list given to the dialog is reused later for the in-model
            // selection filter.
            HorizontalPlanesSelectionViewModel horPlanesVm = new(_docH, bics,
                horPlaneVms);

            //Horizontal-planes-selection view initialization

            HorizontalPlanesSelectionView horPlanesView = new(horPlanesVm);

            // Only the two handled categories get a title; any other category leaves the view's
            // default title.
            switch(bic)
            {
                case BuiltInCategory.OST_CLines:
                    horPlanesView.Title = Localization.GetString("messagePleaseSelectReferencePlaneForHorizontalSplit");
                    break;

                case BuiltInCategory.OST_Levels:
                    horPlanesView.Title = Localization.GetString("messagePleaseSelectLevelForHorizontalSplit");
                    break;
            }

            //Showing horizontal-planes-selection view
            if (horPlanesView.ShowDialog() == true)
            {
                //Selecting
                if (horPlanesVm.VmResult == ViewModelResult.Select)
                {
                    // When the user chooses to pick in the model, the full list of offered planes
                    // limits what can be picked and the ticked state is ignored; the dialog title
                    // is reused as the selection prompt.
                    result = PromptToSelect(horPlaneVms.Select(x => x.Value).ToList(), bics, horPlanesView.Title);
                }
                else
                {
                    // Otherwise the ticked items of AvailableItems are taken, in the order the
                    // view model holds them.
                    foreach (HorizontalPlaneViewModel hp in horPlanesVm.AvailableItems)
                    {
                        if (hp.IsSelected)
                        {
                            result.Add(hp.Value);
                        }
                    }
                }
            }
            
        }
        catch(Exception e)
        {
            FileLogigng.WriteLine("PromptToSelectPlanesForSplit unexpected error", e);
        }

        return result;
    }

    /// <summary>
    /// Lets the user pick planes in the model, restricted to the given categories and to the unique
    /// ids of the offered planes. Each picked element is wrapped in a new
    /// HorizontalSplitDatumPlane, so the returned objects are not the offered ones. Elements whose
    /// wrapper has a null P are dropped. An empty pick or an error gives an empty list.
    /// </summary>
    private List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> PromptToSelect(List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> availablePlanes, 
        List<BuiltInCategory> bics, string selectionMessage)
    {
        List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> result = new();
        try
        {
            //Preparing element filter
            ISelectionFilter selFilter = new SelectionFilterWithIFilter(CreateReferencePlanesSelectionFilter(bics))
            {
                AvailableCategories = bics,
                AvailableElementUID = availablePlanes.Select(x => x.E.E.UniqueId).ToList()
            };

            List<Element> elements = SelectionUtils.PromptUserToSelectInModelMultiEscape(_docH.UiDoc,
                ObjectType.Element, selFilter, selectionMessage, highlightSelection: true);

            if(!elements.IsNullOrEmptyIList())
            {
                foreach(Element elem in elements)
                {
                    var horPlane = new Providers.DatumPlanesByElements.HorizontalSplitDatumPlane(ElementAndDocInstance.Create(elem, null));

                    if(horPlane.P is not null)
                    {
                        result.Add(horPlane);
                    }
                }
            }
        }
        catch(Exception e)
        {
            FileLogigng.WriteLine("PromptToSelect unexpected error", e);
        }

        return result;
    }
    
    /// <summary>
    /// Creates reference planes selection filter
    /// </summary>
    /// <param name="bics"></param>
    /// <returns></returns>
    private IFilter<Element> CreateReferencePlanesSelectionFilter(List<BuiltInCategory> bics)
    {
        // Returns an empty composite filter and ignores the categories; the category and id
        // restrictions are set through AvailableCategories and AvailableElementUID in
        // PromptToSelect.
        return new MultiCompositeElementFilterEmpty();
    }

    /// <summary>
    /// Actually splits given walls by given horizontal planes
    /// </summary>
    /// <param name="walls"></param>
    /// <param name="horizontalPlanes"></param>
    private List<WallSplitResult> SplitWallsByHorizontalPlanes(List<Wall> walls, List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> horizontalPlanes)
    {
        // Splits each wall only by the planes that cross that wall's own vertical extent, so a
        // plane inside the group's range but above a short wall leaves that wall out. The planes
        // are sorted by elevation first, so every wall receives them in the same order. A failing
        // wall is logged and skipped, and the pieces of all other walls are returned.
        List<WallSplitResult> result = new();

        try
        {
            //Sorting according global Z coordinate
            horizontalPlanes = horizontalPlanes.OrderBy(x => x.P.Origin
                .DistanceTo(PointExtensions.NewPlane(XYZ.Zero, XYZ.BasisZ), false,
                1, -1)).ToList();

            foreach (Wall wall in walls)
            {
                try
                {
                    //Filtering out planes out of this wall bounds
                    var horPlanes = FilterOutOutOfWallBoundsPlanes(new() {
                        wall
                     }, horizontalPlanes);

                    if (!horPlanes.IsNullOrEmptyIList())
                    {
                        //Getting wall information
                        var wallInfo = _wallInfoProvider.Provide(wall);

                        //Splitting
                        if (wallInfo is not null)
                        {
                            result.AddRange(CreateSplitsForWallInfo(wallInfo, horPlanes));
                        }
                    }
                    else
                    {
                        // A wall with no crossing plane is left untouched and only logged.
                        FileLogigng.WriteLine($"No valid horizontal planes for wall with ID - {wall.Id.IntOrLong()}");
                    }
                }
                catch(Exception e)
                {
                    FileLogigng.WriteLine("Wall info extraction unexpected error", e);
                }
            }
        }
        catch(Exception e)
        {
            FileLogigng.WriteLine("SplitWallsByHorizontalPlanes unexpected error", e);
        }

        return result;
    }

    /// <summary>
    /// Creates splits for given wall info and horizontal planes
    /// </summary>
    /// <param name="wallInfo"></param>
    /// <param name="horizontalPlanes"></param>
    internal List<WallSplitResult> CreateSplitsForWallInfo(WallInfo wallInfo, List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> horizontalPlanes)
    {
        // Performs the whole split of one wall. It converts the planes to GridPlane, suspends the
        // wall's joins, asks the split info provider for pieces, creates them and restores
        // inserts. It then commits the container's transaction and starts a new one before
        // applying gaps and reinserting openings. Joins are restored at the end whether or not any
        // piece was produced, and exceptions are logged.
        List<WallSplitResult> result = new();

        try
        {
            //Preparing plane utils
            List<GridPlane> gridPlanes = new();
            horizontalPlanes.ForEach(x => gridPlanes.Add(x.ToGridPlane()));

            //Preparing wall join allower
            WallJoinAllower wallJoinAllower = new(wallInfo?.WallElement, wallInfo?.WallElement?.Document);
            // Joins are switched off on the wall before it is replaced, and the same allower
            // restores them once the pieces are finished.
            wallJoinAllower.DisallowJoins();

            //Getting split infos
            List<WallSplitInfo> wallSplitInfos = _wallSplitInfoProvider.Provide(wallInfo,
                gridPlanes);

            // An empty split info list leaves this wall unchanged and produces no pieces.
            if (!wallSplitInfos.IsNullOrEmptyIList())
            {
                var splits = CreateWallsFromSplitInfos(wallInfo, wallSplitInfos);

                if (!splits.IsNullOrEmptyIList())
                {
                    // Inserts are restored onto the new pieces before the commit, so they are
                    // committed together with the new walls before the gap and opening steps run.
                    _insertsRestorer.RestoreInserts(wallInfo, splits);

                    //Commiting transaction
                    _docH.CommitTransaction();

                    //Starting new
                    _docH.StartTransaction(Localization.GetString("docableMenuGroupSplit"));

                    //Applying gaps
                    ApplyGaps(wallInfo, splits);

                    //Regenerating
                    _docH.RegenerateDocument();

                    //Check for openings
                    if (!wallInfo.OriginalWallInfo.Inserts.Openings.IsNullOrEmptyIList())
                    {
                        // Openings are reinserted only when the original wall carried any, and
                        // only after the gaps are applied and the document is regenerated, so the
                        // pieces already have their adjusted offsets.
                        _instanceOpeningsReinserter.Reinsert(wallInfo, true);
                    }

                    result.AddRange(splits);
                }
            }

            //Restoring join restications
            wallJoinAllower.RestoreJoins();

        }
        catch(Exception e)
        {
            FileLogigng.WriteLine("SplitWallsByHorizontalPlanes unexpected error", e);
        }

        return result;
    }

    /// <summary>
    /// Applies gaps for given splits
    /// </summary>
    /// <param name="splits"></param>
    private void ApplyGaps(WallInfo wallInfo, List<WallSplitResult> splits)
    {
        // Adds each piece's BaseGap to its base offset and its TopGap to its top offset, skipping
        // zero values. For example, a base offset of 0 with BaseGap 0.01 becomes 0.01, which
        // raises the base. Negative TopGap values lower the top. Each parameter write is tried on
        // its own and failures are ignored silently, so a piece may get one gap and not the other.
        try
        {
            foreach (WallSplitResult split in splits)
            {
                //Applying base gap if necessary
                try
                {
                    if (!split.BaseGap.IsDoubleEqual(0))
                    {
                        wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[split.W] = (double)wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[split.W] + split.BaseGap;
                    }
                }
                catch
                {
                }

                //Applying top gap if necessary
                try
                {
                    if (!split.TopGap.IsDoubleEqual(0))
                    {
                        wallInfo[BuiltInParameter.WALL_TOP_OFFSET].P[split.W] = (double)wallInfo[BuiltInParameter.WALL_TOP_OFFSET].P[split.W] + split.TopGap;
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Creates splits walls from given wall info and splits
    /// </summary>
    /// <param name="wallInfo"></param>
    /// <param name="wallSplitInfos"></param>
    private List<WallSplitResult> CreateWallsFromSplitInfos(WallInfo wallInfo, List<WallSplitInfo> wallSplitInfos)
    {
        // Turns each split info into a new wall that replaces the original, and sets its levels,
        // offsets and heights so the stack follows the original with a horizontal gap between
        // pieces. Each piece is built in its own sub-transaction. Gaps are only recorded on the
        // results here, and ApplyGaps writes them later. Results are returned sorted by the
        // elevation of their base plane.
        List<WallSplitResult> result = new();

        // Levels are read once per instance and reused for every later split.
        if(_allLevels is null)
        {
            _allLevels = LevelUtils.GetAllLevels(_docH.Doc);
        }

        List<Tuple<Wall, WallUtils.WallEndType, double>> disallowJoins = new();

        int splitCount = 0;

        // Taken once, before any piece is built; only the last piece uses it.
        double originalTopOffset = (double)wallInfo[BuiltInParameter.WALL_TOP_OFFSET].P[wallInfo.WallElement];

        foreach (WallSplitInfo splitInfo in wallSplitInfos)
        {
            // The piece's base level is the level at or nearest to the first grid point's
            // elevation, and its top level is found the same way for the second point.
            // assingEndLevel is true when any level lies above the top level, and
            // isOnDiferentLevel is true when the two levels differ. Together with the piece's
            // position, these decide whether the top is tied to a level. Each piece opens a
            // sub-transaction and deletes the original wall by id before its wall is created.
            try
            {
                //Start level extraction
                var startLevel = LevelUtils.GetLevelByElevationOrNearest(splitInfo.OriginalWallSplitGridPlanes[0].GridPoint.Z, true,
                    _docH.Doc, _allLevels);

                //End level extraction
                var topLevel = LevelUtils.GetLevelByElevationOrNearest(splitInfo.OriginalWallSplitGridPlanes[1].GridPoint.Z, true,
                    _docH.Doc, _allLevels, false);

                //Assing end level - flag 
                bool assingEndLevel = _allLevels.Any(l => l.Elevation.IsMoreAndNotEqual(topLevel.Elevation));

                //Flag to assign strange top offset
                bool isOnDiferentLevel = topLevel.UniqueId != startLevel.UniqueId;

                //Start transaction
                _docH.StartSubTransaction();

                //Deletion of origial wall
                DocumentUtils.DeleteElement(_docH.Doc, wallInfo.OriginalWallInfo.Id);

                // With a profile curve, the wall is built on that curve with a height equal to the
                // distance between the two pre-split grid planes and zero offset, keeping the
                // original flip. Otherwise it is built from the split profile.
                Wall newWall = null;

                //If profile curve is not null - wall should be created by this curve
                if (splitInfo.SplitProfileCurve is not null)
                {
                    newWall = WallUtilities.NewWall(_docH.Doc, splitInfo.SplitProfileCurve, wallInfo.OriginalWallInfo.Type, 
                    startLevel, splitInfo.PreSplitInfo.Gp0.GridsPlane.DistanceTo(splitInfo.PreSplitInfo.Gp1.GridsPlane), 0, 
                    wallInfo.OriginalWallInfo.IsFlipped, false);
                }
                //Otherwise - wall should be created by bound box of profile
                else
                {
                    newWall = CreateStraightWallByProfile(wallInfo, splitInfo, startLevel);
                }

                //End transaction
                _docH.CommitSubTransaction(newWall is null);

                // The sub-transaction has already been ended with an argument telling whether
                // creation failed, so a null wall is simply not processed further.
                if (newWall is null)
                {
                    continue;
                }

                //Getting wall extreme new new wall
                Curve newWallCurve = newWall.GetLocationCurveCurveAsCopy();

                XYZ newWallStartPoint = newWallCurve.GetEndPoint(0);
                XYZ newWallEndPoint = newWallCurve.GetEndPoint(1);

                // A clone is stored on the split info, separate from the copy used for the end
                // points below.
                splitInfo.NewLC = newWallCurve.Clone();

                bool allowJoinAtStart = false;
                bool allowJoinAtEnd = false;

                //New wall is an arc
                if(newWallCurve is Arc)
                {
                    // For arcs, the new wall's start and end keep the original wall's start and
                    // end join permissions.
                    allowJoinAtStart = WallsSpliterBySpacingType.SetAllowJoinAtEnd(newWall, 
                  wallInfo.OriginalWallInfo, newWallStartPoint, WallUtils.WallEndType.Start, splitInfo.StartIsNewEnd, splitInfo.OriginalWallSplitGridPlanes,
                  wallInfo.SplitGap, ref disallowJoins, wallInfo.OriginalWallInfo.StartJoinIsAllowed);

                    allowJoinAtEnd = WallsSpliterBySpacingType.SetAllowJoinAtEnd(newWall,
                 wallInfo.OriginalWallInfo, newWallEndPoint, WallUtils.WallEndType.End, splitInfo.EndIsNewEnd, splitInfo.OriginalWallSplitGridPlanes,
                 wallInfo.SplitGap, ref disallowJoins, wallInfo.OriginalWallInfo.EndJoinIsAllowed);
                }
                //Otherwise
                else
                {
                    // The original start-to-end vector is compared within 0.0001 with the new
                    // wall's vector, to learn whether the new wall runs the same way.
                    XYZ originalWallCurveVector = wallInfo.OriginalWallInfo.StartPoint.GetVector(wallInfo.OriginalWallInfo.EndPoint);

                    if (newWallStartPoint.GetVector(newWallEndPoint).IsTwoPointsEqualByDoubleComparison(originalWallCurveVector, 0.0001))
                    {
                        allowJoinAtStart = WallsSpliterBySpacingType.SetAllowJoinAtEnd(newWall,
                     wallInfo.OriginalWallInfo, newWallStartPoint, WallUtils.WallEndType.Start, splitInfo.StartIsNewEnd, splitInfo.OriginalWallSplitGridPlanes,
                     wallInfo.SplitGap, ref disallowJoins, wallInfo.OriginalWallInfo.StartJoinIsAllowed);

                        allowJoinAtEnd = WallsSpliterBySpacingType.SetAllowJoinAtEnd(newWall,
                       wallInfo.OriginalWallInfo, newWallEndPoint, WallUtils.WallEndType.End, splitInfo.EndIsNewEnd, splitInfo.OriginalWallSplitGridPlanes,
                       wallInfo.SplitGap, ref disallowJoins, wallInfo.OriginalWallInfo.EndJoinIsAllowed);
                    }
                    else
                    {
                        // The new wall runs opposite to the original, so its start takes the
                        // original end's join permission and its end takes the start's. For
                        // example, if the original runs from (0,0) to (5,0) and the piece runs
                        // from (5,0) to (0,0), the piece's start sits at the original end.
                        allowJoinAtStart = WallsSpliterBySpacingType.SetAllowJoinAtEnd(newWall,
                       wallInfo.OriginalWallInfo, newWallStartPoint, WallUtils.WallEndType.Start, splitInfo.StartIsNewEnd, splitInfo.OriginalWallSplitGridPlanes,
                       wallInfo.SplitGap, ref disallowJoins, wallInfo.OriginalWallInfo.EndJoinIsAllowed);

                        allowJoinAtEnd = WallsSpliterBySpacingType.SetAllowJoinAtEnd(newWall,
                    wallInfo.OriginalWallInfo, newWallEndPoint, WallUtils.WallEndType.End, splitInfo.EndIsNewEnd, splitInfo.OriginalWallSplitGridPlanes,
                    wallInfo.SplitGap, ref disallowJoins, wallInfo.OriginalWallInfo.StartJoinIsAllowed);
                    }
                }

                //Dissalow join at start if necessary
                if(allowJoinAtStart && !wallInfo.IsConnectionAllowedOnEndByIsAttachedAndConnectingWalls(WallUtils.WallEndType.Start, splitInfo))
                {
                    // Even when SetAllowJoinAtEnd allowed a join, the end is disallowed if the
                    // wall info reports that the attached and connecting walls permit no
                    // connection at that end for this split.
                    WallUtilities.DisallowWallJoinAtEnd(newWall, WallUtils.WallEndType.Start);
                }

                //Dissalow join at end if necessary
                if (allowJoinAtEnd && !wallInfo.IsConnectionAllowedOnEndByIsAttachedAndConnectingWalls(WallUtils.WallEndType.End, splitInfo))
                {
                    WallUtilities.DisallowWallJoinAtEnd(newWall, WallUtils.WallEndType.End);
                }

                // Regeneration comes before the original's parameters are restored onto the new
                // wall. The level, height and offset writes below come later, so they win over any
                // restored value of the same parameter.
                _docH.RegenerateDocument();
                wallInfo.RestoreParameters(newWall);

                // True for every piece except the last when some level lies above the top level;
                // such pieces get a level-tied top, like pieces whose two levels differ.
                bool isBaseLevelWilBeReassigned = splitCount != wallSplitInfos.Count - 1 && assingEndLevel;
                //Assigning top level
                if (isOnDiferentLevel || isBaseLevelWilBeReassigned)
                {
                    wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall] = topLevel;
                }
                //Nulling top level
                else
                {
                    // Pieces whose top is not tied to a level get a null top constraint, and their
                    // height is handled below.
                    wallInfo[BuiltInParameter.WALL_HEIGHT_TYPE].P[newWall] = null;
                }

                // Half of the horizontal gap goes to each side of a cut: pieces below a cut lose
                // it at the top, and pieces above it lose it at the base. For example, a gap of
                // 0.02 gives a gapBase of 0.01.
                double gapBase = wallInfo.SplitGapHorizontal / 2;
                double baseGap = 0;
                double topGap = 0;

                //Very last split - need to adjust top offsets
                if (splitCount == wallSplitInfos.Count - 1)
                {
                    // The last piece keeps the original top with no gap. When it spans different
                    // levels, its top offset is the distance from the top level to the profile's
                    // extreme point ordered along -Z.
                    if (isOnDiferentLevel)
                    {
                        double topOfsettVal = CalculateOffset(newWall, wallInfo, splitInfo, topLevel, 0,
                             XYZ.BasisZ.Negate(), true);

                        wallInfo[BuiltInParameter.WALL_TOP_OFFSET].P[newWall] = topOfsettVal;
                    }
                    //Assigning height
                    else
                    {
                        // On a single level, only pieces built from a profile, with no profile
                        // curve, get an explicit unconnected height.
                        if (splitInfo.SplitProfileCurve is null)
                        {
                            double height = CalculateUnconnectedHeight(wallInfo, newWall, splitInfo, startLevel);

                            wallInfo[BuiltInParameter.WALL_USER_HEIGHT_PARAM].P[newWall] = height;

                            // When a level exists above, the original top offset was negative, and
                            // its size is smaller than the new height, that offset is carried as
                            // the top gap. For example, an original offset of -0.5 on a 3.0-high
                            // piece gives a topGap of -0.5, which ApplyGaps adds to the top
                            // offset.
                            if(assingEndLevel && originalTopOffset.IsLessAndNotEqual(0) && Math.Abs(originalTopOffset).IsLessAndNotEqual(height))
                            {
                                topGap = originalTopOffset;
                            }
                        }
                    }

                }
                else
                {
                    // Every piece except the last gets a negative top gap of half the horizontal
                    // gap.
                    topGap = -gapBase;

                    if(!isOnDiferentLevel && !isBaseLevelWilBeReassigned)
                    {
                        // For an unconnected piece, twice the half gap is taken off the height
                        // directly. For example, a height of 3.0 with gapBase 0.01 gives 2.98.
                        // TopGap is still recorded for ApplyGaps.
                        double height = CalculateUnconnectedHeight(wallInfo, newWall, splitInfo, startLevel) + topGap * 2;

                        // For arc profiles, the height is taken from the distance between the two
                        // grid planes instead of from the profile.
                        if(splitInfo.SplitProfileCurve is Arc)
                        {
                            height = splitInfo.OriginalWallSplitGridPlanes[0].GridsPlane.DistanceTo(splitInfo.OriginalWallSplitGridPlanes[1].GridsPlane) + 
                                topGap * 2;
                        }

                        wallInfo[BuiltInParameter.WALL_USER_HEIGHT_PARAM].P[newWall] = height;
                    }
                    else
                    {
                        // A level-tied top instead gets its offset from the top level to the
                        // profile's extreme point ordered along -Z.
                        double topOfsettVal = CalculateOffset(newWall, wallInfo, splitInfo, topLevel, 0,
                             XYZ.BasisZ.Negate());

                        wallInfo[BuiltInParameter.WALL_TOP_OFFSET].P[newWall] = topOfsettVal;

                    }
                }

                //Very first split
                if (splitCount == 0)
                {
                    // The first piece keeps the original base with no gap, while later pieces
                    // record half the gap as BaseGap for ApplyGaps. Both compute the base offset
                    // from the base level to the profile's extreme point ordered along +Z.
                    double baseOfsettVal = CalculateOffset(newWall, wallInfo, splitInfo, startLevel, 0,
                         XYZ.BasisZ);

                    wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[newWall] = baseOfsettVal;
                }
                else
                {
                    baseGap = gapBase;

                    double baseOfsettVal = CalculateOffset(newWall, wallInfo, splitInfo, startLevel, 0,
                        XYZ.BasisZ);

                    wallInfo[BuiltInParameter.WALL_BASE_OFFSET].P[newWall] = baseOfsettVal;
                }

                // Room bounding is copied from the wall info's stored value onto each piece.
                wallInfo[BuiltInParameter.WALL_ATTR_ROOM_BOUNDING].P[newWall] = wallInfo[BuiltInParameter.WALL_ATTR_ROOM_BOUNDING].Value;

                result.Add(new WallSplitResult(newWall, splitInfo)
                {
                    BaseGap = baseGap,
                    TopGap = topGap
                });
            }
            catch(Exception e)
            {
                FileLogigng.WriteLine("CreateWallsFromSplitInfos horizontal extraction unexpected error", e);

                // A piece that throws ends its sub-transaction with true, as a null wall does, and
                // the loop goes on with the next split info.
                _docH.CommitSubTransaction(true);
            }

            splitCount++;
        }

        //Regenerating
        _docH.RegenerateDocument();

        if (!result.IsNullOrEmptyIList())
        {
            // Sorting by a Z-based distance of each base plane's origin from the XY plane at the
            // origin orders the pieces by elevation for RestoreInserts and ApplyGaps.
            result = result.OrderBy(x => x.BaseP.Origin
                .DistanceTo(PointExtensions.NewPlane(XYZ.Zero, XYZ.BasisZ), false,
                1, -1)).ToList();
        }
       

        return result;
    }

    /// <summary>
    /// Calculates unconnected height
    /// </summary>
    /// <param name="wallInfo"></param>
    /// <param name="newWall"></param>
    /// <param name="splitInfo"></param>
    /// <param name="baseLevel"></param>
    /// <returns></returns>
    private double CalculateUnconnectedHeight(WallInfo wallInfo, Wall newWall, WallSplitInfo splitInfo, 
        Level baseLevel)
    {
        // The height is the offset from the base level to the profile's extreme point ordered
        // along -Z. When a ProfileByV exists, the distance between its bottom and top replaces it;
        // for example, a bottom at 1.0 and a top at 4.0 give 3.0.
        double result = CalculateOffset(newWall, wallInfo, splitInfo, baseLevel, 0,
                            XYZ.BasisZ.Negate(), true);

        if (splitInfo.ProfileByV is not null)
        {
            result = (splitInfo.ProfileByV.BP.Bottom).DistanceTo(splitInfo.ProfileByV.BP.Top);
        }

        return result;
    }

    /// <summary>
    /// Creates a new straight wall based on split info and wall info
    /// </summary>
    /// <param name="wallInfo"></param>
    /// <param name="splitInfo"></param>
    /// <returns></returns>
    private Wall CreateStraightWallByProfile(WallInfo wallInfo, WallSplitInfo splitInfo,
        Level baseLevel)
    {
        // Tries the ProfileByV creator first. It falls back to a wall built from the split profile
        // when there is no ProfileByV or that creator returns null. An exception yields null,
        // which the caller treats as a failed piece.
        Wall result = null;

        try
        {
            //Wall by ProfileByVectors is used
            if (splitInfo.ProfileByV is not null)
            {
                result = _wallByProfileByVectorsCreator.Create(splitInfo.ProfileByV, wallInfo.OriginalWallInfo.Type,
                    baseLevel, false, wallInfo.WallProfile.Normal);
            }

            if (result is null)
            {
                result = WallUtilities.NewWall(_docH.Doc, splitInfo.SplitProfile, wallInfo.OriginalWallInfo.Type, baseLevel,
                    false, wallInfo.WallProfile.Normal);
            }
        }
        catch(Exception e)
        {
            FileLogigng.WriteLine("CreateStraightWallByProfile unexpected error", e);
        }

       return result;
    }

    /// <summary>
    /// Calculates offset of the split profile extreme point from given level
    /// </summary>
    /// <param name="newWall"></param>
    /// <param name="wallInfo"></param>
    /// <param name="splitInfo"></param>
    /// <param name="level"></param>
    /// <param name="gap"></param>
    /// <param name="orderDir"></param>
    /// <param name="draw"></param>
    /// <returns></returns>
    private double CalculateOffset(Wall newWall, WallInfo wallInfo, WallSplitInfo splitInfo, Level level, double gap,
        XYZ orderDir, bool draw = false)
    {
        // Starts from gap and adds the signed distance from the level's plane to the profile point
        // that comes first when the profile's distinct end points are ordered along orderDir.
        // Callers pass +Z for base offsets and -Z for top offsets and heights, always with a gap
        // of 0. If the level has no plane or anything throws, the gap value alone is returned.
        double result = gap;

        try
        {
            var levelPlane = level.GetPlane();

            if (levelPlane is not null)
            {
                IEnumerable<XYZ> profilePoints = splitInfo.SplitProfile.EndPoints().GetDistinctPoints();

                //Arc profile - grid points are used
                if (!profilePoints.Any() && splitInfo.SplitProfileCurve is Arc)
                {
                    // When the profile has no end points but the split curve is an arc, the
                    // split's two grid points are used instead.
                    profilePoints = new List<XYZ>()
                    {
                        splitInfo.OriginalWallSplitGridPlanes[0].GridPoint,
                        splitInfo.OriginalWallSplitGridPlanes[1].GridPoint
                    };
                }

                XYZ extremePoint = profilePoints.OrderPoints(orderDir).FirstOrDefault();

                double distance = levelPlane.DistanceToPlaneWithRegardOfPlaneNormal(extremePoint, -1, 1);

                result += distance;
            }
        }
        catch(Exception e)
        {
            FileLogigng.WriteLine($"CalculateTopOffset unexpected error for new wall with Id - {newWall.Id.IntOrLong()}", e);
        }

        return result;
    }

}
