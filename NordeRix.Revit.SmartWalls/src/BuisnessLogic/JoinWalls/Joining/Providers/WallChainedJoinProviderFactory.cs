/*
 * Builds the chain of wall-join providers, each link pairing a predicate with a provider and
 * naming the next link. The tests run from the narrowest case, walls whose line location curves
 * match the first wall's on the XY plane, through walls that are all lines and walls that are all
 * arcs, to an empty provider.
 */
using NordeRix.Common.ChainedRules.Implementations;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.Repository.Data.Factory.Interfaces;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers
{
    public class WallChainedJoinProviderFactory
        : IFactory<IValueProvider<List<Wall>, List<Wall>>, DocumentContainer>
    {
        /// <summary>
        /// A new chain with new provider instances is built on each call. For an empty list, All is
        /// true without running its lambda, so the first predicate holds; a mix of lines and arcs
        /// fails all three predicates.
        /// </summary>
        public IValueProvider<List<Wall>, List<Wall>> Construct(DocumentContainer docH)
        {
            return new ChainValueProvider<List<Wall>, List<Wall>>
            {
                Predicate = (List<Wall> walls) => walls.All(x => x.GetLocationCurveCurve() is Line && walls[0].GetLocationCurveCurve().AreEqualOnPlane(x.GetLocationCurveCurve(), XYZ.Zero.NewPlane(XYZ.BasisZ))),
                ValueProvider = new HorizontalStraightWallJoinProvider(docH),
                NextValueProvider = new ChainValueProvider<List<Wall>, List<Wall>>
                {
                    Predicate = (List<Wall> walls) => walls.All(x => x.GetLocationCurveCurve() is Line),
                    ValueProvider = new StraightWallJoinProvider(docH),
                    NextValueProvider = new ChainValueProvider<List<Wall>, List<Wall>>
                    {
                        Predicate = (List<Wall> walls) => walls.All(x => x.GetLocationCurveCurve() is Arc),
                        ValueProvider = new ArcWallJoinProvider(docH),
                        NextValueProvider = new EmptyWallJoinProvider()
                    }
                }
            };
        }
    }
}
