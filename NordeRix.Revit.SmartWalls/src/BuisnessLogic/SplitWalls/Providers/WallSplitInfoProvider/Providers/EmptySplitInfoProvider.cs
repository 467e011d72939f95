/*
 * Supplies null for any wall and grid plane input. The factory uses it as the last link, for walls
 * whose profile curve is neither a line nor an arc.
 */
using System;
using System.Collections.Generic;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;


namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.WallSplitInfoProvider.Providers
{
    public class EmptySplitInfoProvider : IValueProvider<Tuple<WallInfo, List<GridPlane>>, List<WallSplitInfo>>
    {
        public List<WallSplitInfo> Provide(Tuple<WallInfo, List<GridPlane>> item)
        {
            // Callers receive null rather than an empty list.
            return null;
        }
    }
}
