/*
 * Final link of the grid-provider chain, reached for walls whose location curve is neither a line
 * nor an arc. It returns null, so callers of the chain must handle null rather than an empty list.
 */
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Enums;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitGridsBySpacingCalculation.Providers
{
    public class EmptySplitGridsProvider : IValueProvider<Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig>, List<GridPlane>>
    {
        public List<GridPlane> Provide(Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig> item)
        {
            return null;
        }
    }
}
