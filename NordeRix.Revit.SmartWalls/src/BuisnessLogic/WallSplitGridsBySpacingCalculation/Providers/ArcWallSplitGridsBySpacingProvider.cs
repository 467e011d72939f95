/*
 * Turns an arc wall and its spacing settings into cut planes. It splits the wall's location arc by
 * spacing and, in maximal-spacing mode, re-spaces the pieces so each joint leaves room for the
 * wall-type gap. It then returns one radial plane through each interior split point. Failures are
 * logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.LoggingUtility.Interfaces;
using NordeRix.Revit.SmartWalls.BuisnessLogic.CurveSplitGridsCalculation;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.Util;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Utilities;
using NordeRix.Utilities;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitGridsBySpacingCalculation.Providers;

internal class ArcWallSplitGridsBySpacingProvider : IValueProvider<Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig>, List<GridPlane>>
{
    private DocumentContainer _docH;
    /// <summary>
    /// Splits a curve by spacing type; the factory supplies it and shares it with the straight-wall
    /// provider.
    /// </summary>
    private IValueProvider<Tuple<SpacingType, Curve, double>, List<Curve>> _curveSplitBySpacingProvider;
    public ArcWallSplitGridsBySpacingProvider(DocumentContainer docH,IValueProvider<Tuple<SpacingType, Curve, double>, List<Curve>>  curveSplitBySpacingProvider)
    {
        _docH = docH;
        _curveSplitBySpacingProvider = curveSplitBySpacingProvider;
    }

    public List<GridPlane> Provide(Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig> item)
    {
        try
        {

            var locCurve = item.Item1.GetLocationCurveCurveAsCopy();
            // Only the maximal-spacing mode reads MaxStudSpacing; every other mode uses the
            // regular stud spacing.
            var maxStudSpacing = item.Item2 == SpacingType.MaximalSpacing ? item.Item3.MaxStudSpacing : item.Item3.StudSpacing;

            var splitedCurves = _curveSplitBySpacingProvider.Provide(Tuple.Create(item.Item2, locCurve, maxStudSpacing));

            // Gap set in the config for this wall's type; it only matters when it is positive.
            var gap = item.Item4.GetWallTypeGap(item.Item1);

            if (!CollectionUtils.IsNullOrEmptyIList(splitedCurves))
            {
                // With two or fewer pieces, or no positive gap, the first split is kept as it is.
                if (item.Item2 == SpacingType.MaximalSpacing && splitedCurves?.Count > 2 && gap > 0)
                {
                    // Each joint between n pieces takes one gap and the rest of the length is
                    // shared evenly. For example, with arc length 10, 4 pieces and gap 0.2 there
                    // are 3 joints, 10 - 0.6 = 9.4, and the step is 2.35.
                    var separatingCountOfCurves = splitedCurves!.Count - 1;
                    var doubleHorizontalStudCenterForWholePerimeter = gap * separatingCountOfCurves;
                    var totalLength = (locCurve.ApproximateLength - doubleHorizontalStudCenterForWholePerimeter);
                    var oneSplitStepLength = totalLength! / splitedCurves.Count;

                    // The arguments match the straight-wall layout, where the first cut sits step
                    // + gap/2 from the start and later cuts are step + gap apart, giving cuts at
                    // 2.45, 5.0 and 7.55 in the example above.
                    splitedCurves = SplitUtilities.GetSplitedCurveBySpacingFromStart(locCurve,
                        oneSplitStepLength + gap, oneSplitStepLength + gap / 2);
                }

                var distinctPoints = (splitedCurves!).GetEndPoints(true).GetDistinctPoints();
                
                // Drops the first and last distinct points so only interior cuts get planes; with
                // a single piece nothing is left and an empty list is returned.
                distinctPoints?.RemoveAt(0);
                distinctPoints?.RemoveAt(distinctPoints.Count()-1);
                // Each cut line runs along the radius through its point, so it crosses the curved
                // wall square, and reaches twice the type width to each side.
                var center = (locCurve as Arc).Center;
                return distinctPoints.Select(pt => new GridPlane(LineUtils.NewLineBound(
                    pt - (pt - center).Normalize() * item.Item1.WallType.Width * 2,
                    pt + (pt - center).Normalize() * item.Item1.WallType.Width * 2), false) { GridPoint = pt }).ToList();
            }
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine("Unexpected error:", ex);
        }
        // Reached when nothing was split or something threw (logged); callers get null here, not
        // an empty list.
        return null;
    }
}
