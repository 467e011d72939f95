/*
 * Joins a wall to a neighbour that lies on the same curve at each end where joining is currently
 * not allowed. The search gap comes from the split config for the wall's type, falling back to the
 * type width. For each such end, the wall is lengthened up to the neighbour's end, joins are
 * allowed on both walls, and the document is regenerated. Then the wall is shortened back and both
 * join flags are restored.
 */
using System;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsCorrectorProvider.Provider;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Utilities;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsCorrectorProvider
{
    public class WallEndsCorrector
    {
        private DocumentContainer _docH;

        private SplitWallsConfig _splitConfig;

        private IValueProvider<SearchData, SearchResult> _nearByWallsByPointProvider;

        public WallEndsCorrector(DocumentContainer docH)
        {
            _docH = docH;
            _splitConfig = SplitWallsConfig.GetConfig();
            _nearByWallsByPointProvider = new NearByWallsByPointProvider();
        }

        public void CorrectEndsByNearbyWalls(Wall wall)
        {
            try
            {
                double gap = _splitConfig.GetWallTypeGap(wall);
                // With a gap of exactly zero the wall type width is used instead, so a type 0.5
                // wide searches within 0.5.
                if (DoubleUtilities.IsDoublesEqual(gap, 0d))
                {
                    gap = wall.WallType.Width;
                }

                // Ends that already allow joins are left alone; each end is searched and pulled
                // independently, Start first.
                if (Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, (int)ElementUtils.WallUtils.WallEndType.Start) == false)
                {
                    SearchResult res = _nearByWallsByPointProvider.Provide(new SearchData() { W = wall, End = ElementUtils.WallUtils.WallEndType.Start, Gap = gap });
                    if (res != null)
                    {
                        PullWallNearestEndsTogetherAndReverse(wall, ElementUtils.WallUtils.WallEndType.Start, res);
                    }
                }
                if (Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, (int)ElementUtils.WallUtils.WallEndType.End) == false)
                {
                    SearchResult res = _nearByWallsByPointProvider.Provide(new SearchData() { W = wall, End = ElementUtils.WallUtils.WallEndType.End, Gap = gap });
                    if (res != null)
                    {
                        PullWallNearestEndsTogetherAndReverse(wall, ElementUtils.WallUtils.WallEndType.End, res);
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }
        }


        private void PullWallNearestEndsTogetherAndReverse(Wall wall, ElementUtils.WallUtils.WallEndType end, SearchResult wallsAtEnd)
        {
            // Both walls' join flags are read before any change so the finally block can put them
            // back.
            bool wallJoinAllowed = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, (int)end);
            bool nearbyWallJoinAllowed = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wallsAtEnd.W, (int)wallsAtEnd.End);
            Curve c = LocationUtils.GetLocationCurveCurveAsCopy(wall);
            var endPointWall = CurveUtils.GetEndPoint(c, (int)end);
            // For a straight wall the pull length is the straight distance between the two end
            // points; for an arc it is measured along an unbound copy of the arc.
            double lenght = endPointWall.DistanceTo(wallsAtEnd.EndPoint);
            if (c is Arc arc)
            {
                Curve clone = arc.Clone();
                clone.MakeUnbound();
                lenght = (clone as Arc).GetDistanceOnArc(endPointWall, wallsAtEnd.EndPoint);
            }
            wall.MakeWallLonger((int)end, lenght);
            try
            {
                wall.AllowWallJoinAtEnd(end, true);
                wallsAtEnd.W.AllowWallJoinAtEnd(wallsAtEnd.End, true);
                _docH.RegenerateDocument();
            }
            finally
            {
                // Running in finally, the wall returns to its original length and both flags to
                // their earlier values, even when the regeneration throws.
                wall.MakeWallShorter((int)end, lenght);
                wall.AllowWallJoinAtEnd(end, wallJoinAllowed);
                wallsAtEnd.W.AllowWallJoinAtEnd(wallsAtEnd.End, nearbyWallJoinAllowed);
            }
        }
    }
}
