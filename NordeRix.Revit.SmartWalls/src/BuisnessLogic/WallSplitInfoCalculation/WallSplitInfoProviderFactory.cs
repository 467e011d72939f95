/*
 * Builds the split provider chain for a wall, chosen by the type of its location curve. The first
 * link handles walls whose location curve is a Line with the straight provider, and the next link
 * handles an Arc with the arc provider. Any other curve ends at the empty provider, which returns
 * null.
 */
namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitInfoCalculation {

    using NordeRix.Common.ChainedRules.Implementations;
    using NordeRix.Common.ValueProviders.Interfaces;
    using NordeRix.ElementExtentions;
    using NordeRix.ElementUtils.GridUtils;
    using NordeRix.Geometry;
    using NordeRix.Repository.Data.Factory.Interfaces;
    using NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitInfoCalculation.Providers;
    using NordeRix.Revit.SmartWalls.Classes.SplitWalls;

    using Autodesk.Revit.DB;

    using System;
    using System.Collections.Generic;

    using XYZ = Autodesk.Revit.DB.XYZ;

    /// <summary>
    /// Factory for constructing wall split information providers.
    /// </summary>
    internal class WallSplitInfoProviderFactory : IFactory<IValueProvider<Tuple<Wall, List<GridPlane>, SplitWallsConfig, double>, List<WallSplitInfo>>, DocumentContainer>   {

        public IValueProvider<Tuple<Wall, List<GridPlane>, SplitWallsConfig, double>, List<WallSplitInfo>> Construct(DocumentContainer docH)
        {
            // Both providers receive the same DocumentContainer. The arc provider uses it to read
            // the application's short-curve tolerance when splitting.
            return new ChainValueProvider<Tuple<Wall, List<GridPlane>, SplitWallsConfig, double>, List<WallSplitInfo>>() {
                Predicate = wall => wall.Item1.GetLocationCurveCurve() is Line,
                ValueProvider = new StraightWallSplitInfoProvider(docH),
                NextValueProvider = new ChainValueProvider<Tuple<Wall, List<GridPlane>, SplitWallsConfig, double>, List<WallSplitInfo>>() {
                    Predicate = wall => wall.Item1.GetLocationCurveCurve() is Arc,
                    ValueProvider = new ArcWallSplitInfoProvider(docH),
                    NextValueProvider = new EmptySplitInfoProvider()
                }
            };
        }
    }
}
