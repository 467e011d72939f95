/*
 * Groups walls into sets that are candidates for joining. Walls are first split by the UniqueId of
 * their wall type, then into arc walls and line walls, and each subset is clustered around seed
 * walls in list order. A wall joins a seed's cluster when their unbound curves are equal or one is
 * a subset of the other, or when their flat projections match in either direction. Provide returns
 * null for fewer than two walls.
 */
using System.Collections.Generic;
using System.Linq;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Grouping
{
    /// <summary>
    /// Return group of walls. Every group is group of walls that could be joined.
    /// Grouping by:
    /// 1. Wall type 
    /// 2. Wall location curve type: Arc or Line
    /// 3. If line - wall curve is infinite on project
    /// </summary>
    public class GroupedWallsForJoinProvider : IValueProvider<List<Wall>, List<List<Wall>>>
    {
        private DocumentContainer _docH;

        public GroupedWallsForJoinProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<List<Wall>> Provide(List<Wall> walls)
        {
            // Empty and single-wall lists return null rather than an empty list, so callers must
            // check for null.
            if ( walls.Count > 1 )
            {
                return GetWallsGroupedBySetOfRules( walls );
            }

            return null;
        }

        private List<List<Wall>> GetWallsGroupedBySetOfRules( List<Wall> walls )
        {
            var wallsCollection = new List<List<Wall>>();

            foreach ( var sameTypeWalls in walls.GroupBy( x => x.WallType.UniqueId ) )
            {
                var sameTypeWallList = sameTypeWalls.ToList();
                // Walls whose location curve is neither an Arc nor a Line are dropped, and a
                // subset with only one wall is skipped because it has nothing to join with.
                var arcs = sameTypeWallList.FindAll( x => x.GetLocationCurveCurve() is Arc );
                if ( arcs.Count > 1 )
                {
                    wallsCollection.AddRange( GroupedWalls( arcs ) );
                }
                
                var lines = sameTypeWallList.FindAll( x => x.GetLocationCurveCurve() is Line );
                if ( lines.Count > 1 )
                {
                    wallsCollection.AddRange( GroupedWalls( lines ) );
                }
            }

            return wallsCollection;
        }

        private List<List<Wall>> GroupedWalls( List<Wall> sameLocationCurveTypeWalls )
        {
            var wallsCollection = new List<List<Wall>>();

            // The plane passes through the origin with a Z normal, so projecting onto it flattens
            // curves and lets walls at different elevations match by plan shape.
            var zeroPlane = XYZ.Zero.NewPlane( XYZ.BasisZ );

            foreach ( var wall in sameLocationCurveTypeWalls )
            {
                // Each wall ends up in at most one group. A wall already claimed by an earlier
                // seed is not used as a seed again.
                if ( !wallsCollection.Any( x => x.Any( w => w.UniqueId == wall.UniqueId ) ) )
                {
                    var list = new List<Wall>()
                    {
                        wall
                    };

                    var csL = wall.GetLocationCurveCurve().Clone();
                    var projectedcsL = zeroPlane.Project( csL ); 
                    var extCsL = csL.Clone();
                    // With the curve unbound, collinear lines, or arcs on the same circle, compare
                    // as equal (or a subset) even when the segments do not overlap.
                    extCsL.MakeUnbound(); 

                    // Matching is checked only against the seed, not against walls added later, so
                    // the result depends on the order of the input.
                    foreach ( var wall2 in sameLocationCurveTypeWalls )
                    {
                        if ( list.All( x => x.UniqueId != wall2.UniqueId ) )
                        {
                            if ( !wallsCollection.Any( x => x.Any( w => w.UniqueId == wall2.UniqueId ) ) )
                            {
                                var csL1 = wall2.GetLocationCurveCurve().Clone(); 
                                var projectedcsL1 = zeroPlane.Project( csL1 ); 
                                var extCsL2 = csL1.Clone();
                                extCsL2.MakeUnbound();

                                if ( extCsL.Intersect( extCsL2 ) is SetComparisonResult.Subset or SetComparisonResult.Equal )
                                {
                                    list.Add( wall2 );
                                } 
                                else if ( projectedcsL.AreEqualInAnyDirection( projectedcsL1 ) )
                                {
                                    list.Add( wall2 );
                                }
                            }
                        }
                    }

                    // The list is added even when it holds only the seed, so the output can
                    // contain one-wall groups.
                    wallsCollection.Add( list );
                }
            }

            return wallsCollection;
        }
    }
}
