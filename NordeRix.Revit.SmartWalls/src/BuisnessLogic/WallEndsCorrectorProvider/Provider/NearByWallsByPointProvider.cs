/*
 * Finds the wall that lies on the same unbounded curve as a given wall and has an end nearest to
 * one chosen end of it, within the Gap distance. Candidates come from a bounding-box search around
 * the wall, grown by 2 on every side, with the wall itself left out. Any exception is swallowed
 * and null is returned, as it is when nothing matches.
 */
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.Utilities;
using System.Collections.Generic;
using System.Linq;
using NordeRix.ElementUtils.WallUtils;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsCorrectorProvider.Provider
{
    public class NearByWallsByPointProvider : IValueProvider<SearchData, SearchResult>
    {
        public SearchResult Provide(SearchData searchData)
        {
            SearchResult res = null;
            try
            {
                var outline = searchData.W.GetBoundingBox(null);
                // Growing the box by 2 lets walls whose ends sit just past the wall's own box be
                // collected.
                outline.Expand3(2d);
                FilteredElementCollector collector = new FilteredElementCollector(searchData.W.Document);
                BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(outline.GetOutline());
                List<Element> ls = collector
                    .OfCategory(BuiltInCategory.OST_Walls)
                    .OfClass(typeof(Wall))
                    .Excluding(new List<ElementId>() { searchData.W.Id })
                    .WherePasses(bbFilter)
                    .ToList();
                if (ls.IsNullOrEmptyIList() == false)
                {
                    var pointInQuestion = searchData.W.GetWallEndPoint((int)searchData.End);
                    // Both curves are made unbound so that an Equal result from Intersect means
                    // they lie on one infinite line or circle, not that their bounded spans
                    // overlap.
                    var curveTestWall = LocationUtils.GetLocationCurveCurveAsCopy(searchData.W);
                    curveTestWall.MakeUnbound();
                    double leastDistance = double.MaxValue;
                    foreach (var item in ls)
                    {
                        var c = LocationUtils.GetLocationCurveCurveAsCopy(item);
                        // End points are read before MakeUnbound, because an unbound curve no
                        // longer has them.
                        var p1 = CurveUtils.GetEndPoint(c, 0);
                        var p2 = CurveUtils.GetEndPoint(c, 1);
                        c.MakeUnbound();
                        if (curveTestWall.Intersect(c) == SetComparisonResult.Equal)
                        {
                            var d1 = p1.DistanceTo(pointInQuestion);
                            var d2 = p2.DistanceTo(pointInQuestion);
                            // At least one end of the candidate must lie within Gap of the
                            // searched end; the other end may be far away.
                            if (d1.IsLessOrEqual(searchData.Gap) || d2.IsLessOrEqual(searchData.Gap))
                            {
                                // When d1 equals d2, the end point chosen is p2, marked as End.
                                if (d1 < leastDistance || d2 < leastDistance)
                                {
                                    // A candidate replaces the current best when either end beats
                                    // the best distance so far; with d1 = 0.3 and d2 = 5 the best
                                    // becomes 0.3, with Start and p1.
                                    leastDistance = d1 < d2 ? d1 : d2;
                                    res = new SearchResult()
                                    {
                                        W = item as Wall,
                                        EndPoint = d1 < d2 ? p1 : p2,
                                        End = d1 < d2 ? WallEndType.Start : WallEndType.End
                                    };
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return res;
        }
    }
}
