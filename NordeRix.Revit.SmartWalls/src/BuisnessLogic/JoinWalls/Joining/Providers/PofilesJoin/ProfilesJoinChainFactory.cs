/*
 * Builds the chain that chooses how two walls are joined. When the first two walls' profile curves
 * connect, the connected-profile provider is used. When they do not, the gap provider is used, and
 * the empty provider, which returns null, ends the chain.
 */
using System.Collections.Generic;
using NordeRix.Common.ChainedRules.Implementations;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.Geometry;
using NordeRix.Repository.Data.Factory.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers.PofilesJoin
{
    public class ProfilesJoinChainFactory : IFactory<IValueProvider<List<Classes.WallInformation.WallInfo>, IJoinedWallProfile>, DocumentContainer>
    {
        public IValueProvider<List<Classes.WallInformation.WallInfo>, IJoinedWallProfile> Construct(DocumentContainer docH)
        {
            // The predicates read only walls[0] and walls[1], and the second is the exact negation
            // of the first. The input must therefore hold at least two walls with profile curves.
            return new ChainValueProvider<List<Classes.WallInformation.WallInfo>, IJoinedWallProfile>()
            {
                Predicate = walls => walls[0].WallProfile.ProfileCurve.AreConnected( walls[1].WallProfile.ProfileCurve ),
                ValueProvider = new ConnectedProfileJoinProvider(docH),
                NextValueProvider = new ChainValueProvider<List<Classes.WallInformation.WallInfo>, IJoinedWallProfile>()
                {
                    Predicate = walls => !walls[0].WallProfile.ProfileCurve.AreConnected( walls[1].WallProfile.ProfileCurve ),
                    ValueProvider = new ByGapProfileJoinProvider(docH),
                    NextValueProvider = new EmptyProfileJoinProvider()
                }
            };
        }
    }
}
