/*
 * Builds the chain that turns a wall into cut planes. A wall whose location curve is a straight
 * line goes to the straight-wall provider, and one on an arc goes to the arc-wall provider. Any
 * other curve falls to a last link that returns null. Both real providers get the same document
 * container and share one curve splitter.
 */
using NordeRix.Common.ChainedRules.Implementations;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.Repository.Data.Factory.Interfaces;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitGridsBySpacingCalculation.Providers;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Enums;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.CurveSplitGridsCalculation
{
    public class
        WallSplitGridsBySpacingProviderFactory : IFactory<
        IValueProvider<Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig>, List<GridPlane>>, DocumentContainer>
    {
        public IValueProvider<Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig>, List<GridPlane>> Construct(
            DocumentContainer docH)
        {
            // One splitter instance serves both providers; it keeps no fields, so sharing it
            // carries no state from one wall to the next.
            IValueProvider<Tuple<SpacingType, Curve, double>, List<Curve>> curveSplitBySpacingProviderForUpdate =
                new CurveSplitBySpacingProvider();
            // Links are tried line first, then arc, and each predicate reads the wall's location
            // curve again.
            return new ChainValueProvider<Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig>, List<GridPlane>>
            {
                Predicate = (wall) =>
                    LocationUtils.GetLocationCurveCurve(wall.Item1) is Line,
                ValueProvider = new StraightWallSplitGridsBySpacingProvider(docH, curveSplitBySpacingProviderForUpdate),
                NextValueProvider =
                    new ChainValueProvider<Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig>,
                        List<GridPlane>>
                    {
                        Predicate = (wall) =>
                            LocationUtils.GetLocationCurveCurve(wall.Item1) is Arc,
                        ValueProvider = new ArcWallSplitGridsBySpacingProvider(docH,
                            curveSplitBySpacingProviderForUpdate),
                        NextValueProvider = new EmptySplitGridsProvider()
                    }
            };
        }
    }
}
