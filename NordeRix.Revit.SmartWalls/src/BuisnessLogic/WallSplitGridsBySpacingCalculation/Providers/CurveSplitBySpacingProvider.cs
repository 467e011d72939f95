/*
 * Maps a spacing type to the matching SplitUtilities routine and returns the pieces that routine
 * cuts the curve into. The straight and arc wall providers both call it with the wall's location
 * curve and the chosen spacing.
 */
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitGridsBySpacingCalculation.Providers
{
    public class CurveSplitBySpacingProvider : IValueProvider<Tuple<SpacingType, Curve, double>, List<Curve>>
    {
        public List<Curve> Provide(Tuple<SpacingType, Curve, double> item)
        {
            // Stays null for any spacing type not handled below, and that null is returned as it
            // is.
            List<Curve> splitedCurves = null;
            switch (item.Item1)
            {
                case SpacingType.StartWall:
                    splitedCurves = SplitUtilities.GetSplitedCurveBySpacingFromStart(item.Item2, item.Item3, 0);
                    break;

                case SpacingType.EndWall:
                    splitedCurves = SplitUtilities.GetSplitedCurveBySpacingFromEnd(item.Item2, item.Item3, 0);
                    break;

                case SpacingType.FromBoth:
                    splitedCurves = SplitUtilities.GetSplitedCurveBySpacingFromBoth(item.Item2, item.Item3, 0);
                    break;

                case SpacingType.FromMiddle:
                    splitedCurves = SplitUtilities.GetSplitedCurveBySpacingFromMiddle(item.Item2, item.Item3);
                    break;

                case SpacingType.InMiddle:
                    splitedCurves = SplitUtilities.GetSplitedCurveBySpacingInMiddle(item.Item2, item.Item3);
                    break;

                // Halving ignores the spacing value.
                case SpacingType.InHalf:
                    splitedCurves = SplitUtilities.GetSplitedCurveBySpacingInHalf(item.Item2);
                    break;

                // Maximal spacing passes no extra argument; the wall providers may later re-space
                // its pieces around the wall-type gap.
                case SpacingType.MaximalSpacing:
                    splitedCurves = SplitUtilities.GetSplitedCurveByMaximalSpacing(item.Item2, item.Item3);
                    break;
            }

            return splitedCurves;
        }
    }
}
