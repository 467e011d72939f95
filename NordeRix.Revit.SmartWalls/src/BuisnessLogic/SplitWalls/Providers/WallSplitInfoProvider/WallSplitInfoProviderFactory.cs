/*
 * Builds the provider chain that chooses how a wall is split by its profile curve. Walls with a
 * Line curve go to the straight-wall provider, Arc curves go to ArcWallSplitInfoProvider, and any
 * other curve reaches EmptySplitInfoProvider, which returns null. The same document container is
 * handed to each provider that takes one.
 */
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.WallSplitInfoProvider.Providers;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Repository.Data.Factory.Interfaces;
using System.Collections.Generic;
using System;
using NordeRix.Common.ChainedRules.Implementations;
using NordeRix.ElementUtils.GridUtils;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.WallSplitInfoProvider
{
    internal class WallSplitInfoProviderFactory : IFactory<IValueProvider<Tuple<WallInfo, List<GridPlane>>, List<WallSplitInfo>>, DocumentContainer>
    {
        public IValueProvider<Tuple<WallInfo, List<GridPlane>>, List<WallSplitInfo>> Construct(DocumentContainer docH)
        {
            // Each link holds a predicate on the wall's profile curve, the provider for that case
            // and the next link to try; the Line test comes before the Arc test.
            return new ChainValueProvider<Tuple<WallInfo, List<GridPlane>>, List<WallSplitInfo>>
            {
                Predicate = (wall) => { return wall.Item1.WallProfile.ProfileCurve is Line; },
                ValueProvider = new StraightWallByProfileByVectorsSplitInfoProvider(docH),
                NextValueProvider = new ChainValueProvider<Tuple<WallInfo, List<GridPlane>>, List<WallSplitInfo>>
                {
                    Predicate = (wall) => { return wall.Item1.WallProfile.ProfileCurve is Arc; },
                    ValueProvider = new ArcWallSplitInfoProvider(docH),
                    NextValueProvider = new EmptySplitInfoProvider()
                }
            };
        }
    }
}
