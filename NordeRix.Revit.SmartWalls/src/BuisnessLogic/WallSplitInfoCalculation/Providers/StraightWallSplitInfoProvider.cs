/*
 * Computes split information for a straight wall by passing the wall, its grid planes and the gap
 * distance to WallGridSpiltCalculator.
 */
namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitInfoCalculation.Providers {
    using NordeRix.Common.ValueProviders.Interfaces;
    using NordeRix.ElementExtentions;
    using NordeRix.ElementUtils.GridUtils;
    using NordeRix.Revit.SmartWalls.Classes.SplitWalls;

    using Autodesk.Revit.DB;

    using System.Collections.Generic;

    /// <summary>
    /// Represents a straight wall split info provider.
    /// </summary>
    internal class StraightWallSplitInfoProvider : IValueProvider<System.Tuple<Wall, System.Collections.Generic.List<GridPlane>, SplitWallsConfig, double>, List<WallSplitInfo>> {
        private DocumentContainer _docH;

        public StraightWallSplitInfoProvider(DocumentContainer docH) {
            _docH = docH;
        }
        public List<WallSplitInfo> Provide(System.Tuple<Wall, System.Collections.Generic.List<GridPlane>, SplitWallsConfig, double> item) {
            try {
                return WallGridSpiltCalculator.CalculateSplitInfo(item.Item1, item.Item2, item.Item4);
            }
            catch {

            }
            // Any exception from the calculation is discarded without logging and null is
            // returned, the same result as the empty provider.
            return null;
        }
    }
}
