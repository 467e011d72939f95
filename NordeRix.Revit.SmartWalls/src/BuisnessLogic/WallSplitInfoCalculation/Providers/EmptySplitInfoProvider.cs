/*
 * Fallback split provider that returns null for any input, so callers get the same result as a
 * failed split from the other providers.
 */
namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitInfoCalculation.Providers {
    using NordeRix.Common.ValueProviders.Interfaces;
    using NordeRix.ElementUtils.GridUtils;
    using NordeRix.Revit.SmartWalls.Classes.SplitWalls;

    using Autodesk.Revit.DB;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an empty split info provider.
    /// </summary>
    internal class EmptySplitInfoProvider : IValueProvider<Tuple<Wall, List<GridPlane>, SplitWallsConfig, double>, List<WallSplitInfo>> {

        public List<WallSplitInfo> Provide(Tuple<Wall, List<GridPlane>, SplitWallsConfig, double> item) {
            return null;
        }
    }
}
