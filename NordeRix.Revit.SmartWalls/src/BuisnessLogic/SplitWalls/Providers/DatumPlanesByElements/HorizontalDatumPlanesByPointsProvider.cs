/*
 * Produces horizontal datum planes at evenly spaced heights along a wall. The wall's vertical
 * extent is built as a line from its base plane origin up to the top plane. That line is cut into
 * segments according to the current spacing settings, and each interior cut point becomes a plane
 * with a Z normal. Any failure is logged, and the planes gathered so far are returned.
 */
using NordeRix.ElementExtentions;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.Classes.WallUtils;
using NordeRix.SplitExtentions.BusinessLogic.SplitWalls;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Utilities;
using NordeRix.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRix.BimCore.Models.BimElement;
using NordeRix.BimCore.Services.ElementProviders.ByCategories;
using NordeRix.Revit.SmartWalls.BuisnessLogic.Repository;
using NordeRix.Revit.SmartWalls.BuisnessLogic.RepositoryProviders;
using NordeRix.SplitExtentions;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.DatumPlanesByElements;
/// <summary>
///  Датумы через координаты
/// </summary>
public class HorizontalDatumPlanesByPointsProvider
{
    private DocumentContainer _docH;

    private SplitBySpacingSettings _settings;
    public SplitBySpacingSettings Settings
    {
        get { return _settings; }
        set { _settings = value; }
    }

    public HorizontalDatumPlanesByPointsProvider(DocumentContainer docH)
    {
        _docH = docH;
        // Settings are read once at construction from the current configuration. The Settings
        // property can replace them before Provide is called.
        _settings = HorizontalSplitSettingsBySpacingRepositoryProvider.GetCurrentConfig();
    }

    public List<HorizontalSplitDatumPlane> Provide(WallInfo wallInfo)
    {
        List<HorizontalSplitDatumPlane> result = new List<HorizontalSplitDatumPlane>();
        try
        {
            // The line runs from the base plane origin to that origin projected onto the top
            // plane, so its length is the wall height between the two planes.
            var wallLocationLine = wallInfo.BaseP.Origin.NewLine(wallInfo.BaseP.Origin.GetOnPlane(wallInfo.TopP));

            var dividedCurves = SplitCurve(wallLocationLine, wallInfo.SplitGapHorizontal);
            if (!CollectionUtils.IsNullOrEmptyIList(dividedCurves))
            {
                // The segment endpoints are de-duplicated where neighbouring segments meet, then
                // the first and last entries are removed. Taking the points in order along the
                // line, only the cut heights between base and top remain. For example, four
                // segments give five distinct points and three planes.
                var vertices = CurveUtils.GetEndPoints(dividedCurves).GetDistinctPoints()?.ToList();
                vertices?.RemoveAt(vertices.Count()-1);
                vertices?.RemoveAt(0);
                foreach (var vertex in vertices)
                {
                    HorizontalSplitDatumPlane hsdp = new HorizontalSplitDatumPlane(vertex);
                    result.Add(hsdp);
                }
            }
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine($"DatumPlanes extraction unexpected error", ex);
        }

        return result;
    }

    private List<Curve> SplitCurve(Curve? lc, double gap)
    {
        List<Curve> result = null;
        
        // Most layouts step by Spacing plus gap, so each piece and its gap repeat together. For
        // example, Spacing 3 and gap 0.02 give a step of 3.02. ByHalfSpace ignores spacing, and
        // ByMaximalSpacing uses MaxSpacing instead. A layout not listed leaves the result null,
        // which Provide treats as no split.
        switch (_settings.Layout)
        {
            case SpacingType.ByLeftSide:
                // A positive Offset selects the variant that starts counting at that offset from
                // the chosen end. Otherwise the spacing and gap are passed separately, with the
                // boolean choosing which end to start from.
                result = _settings.Offset > 0 ?
                    SplitUtilities.GetSplitedCurveBySpacingFromStart(lc, _settings.Spacing + gap, _settings.Offset) :
                    SplitUtilities.SplitBySpacing(lc, _settings.Spacing, gap, true);
                break;
            case SpacingType.ByRightSide:
                result = _settings.Offset > 0 ?
                    SplitUtilities.GetSplitedCurveBySpacingFromEnd(lc, _settings.Spacing + gap, _settings.Offset) :
                    SplitUtilities.SplitBySpacing(lc, _settings.Spacing, gap, false);
                break;
            case SpacingType.ByTwoSides:
                result =
                    SplitUtilities.GetSplitedCurveBySpacingFromBoth(lc, _settings.Spacing + gap, _settings.Offset);
                break;
            case SpacingType.ByMiddleSection:
            case SpacingType.ByMiddleSectionAlternative:
                result = SplitUtilities.GetSplitedCurveBySpacingFromMiddle(lc, _settings.Spacing+gap);
                break;
            case SpacingType.BySpacingInMiddle:
            case SpacingType.BySpacingInMiddleAlternative:
                result = SplitUtilities.GetSplitedCurveBySpacingInMiddle(lc, _settings.Spacing + gap);
                break;
            case SpacingType.ByHalfSpace:
                result = SplitUtilities.GetSplitedCurveBySpacingInHalf(lc);
                break;
            case SpacingType.ByMaximalSpacing:
                result = SplitUtilities.SplitByMaximalSpacing(lc, _settings.MaxSpacing, gap);
                break;
        }

        return result;
    }
}
