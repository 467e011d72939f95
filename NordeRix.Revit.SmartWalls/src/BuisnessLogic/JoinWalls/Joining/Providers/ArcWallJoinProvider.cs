/*
 * Merges a group of walls into one new wall in the Revit document and returns it as a single-item
 * list, or returns null when no merge happens. Provide chooses the path. Walls whose location
 * curves coincide on the Z=0 plane are treated as stacked pieces and merged vertically. Other
 * walls have their curves joined into one arc. Both paths capture each wall as WallInfo, delete
 * the originals inside a sub-transaction, build the new wall from the first entry, restore
 * parameters, hosted inserts and end-join permissions, correct its ends against nearby walls, and
 * reinsert instance openings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.Extentions.Base;
using NordeRix.Revit.SmartWalls.BuisnessLogic.DistributedWallsCreation;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsCorrectorProvider;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Utilities.Extensions;


namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers
{
    public class ArcWallJoinProvider : IValueProvider<List<Wall>, List<Wall>>
    {
        /// <summary>
        /// Every helper built in the constructor receives this same container, so they all act on
        /// one document and its sub-transactions.
        /// </summary>
        private DocumentContainer _docH;
        private readonly IValueProvider<Wall, WallInfo> _wallInfoProvider;

        private readonly WallEndsCorrector _wallEndsCorrector;
        /// <summary>
        /// Filled from the document on the first vertical merge and then kept for the life of this
        /// instance.
        /// </summary>
        private List<Level> _allLevels;
        private InstanceOpeningsReinserter _instanceOpeningsReinserter;
        public ArcWallJoinProvider(DocumentContainer docH)
        {
            _docH = docH;
            _wallInfoProvider = new WallInfoProvider(_docH, true);
            _wallEndsCorrector = new WallEndsCorrector(_docH);
            _instanceOpeningsReinserter = new InstanceOpeningsReinserter(_docH);
        }





        public List<Wall>? Provide(List<Wall> walls)
        {

            // Wall data is captured first because both paths delete the originals but still need
            // their curves, parameters and inserts afterwards.
            var wallInfos = new List<WallInfo>();
            walls.ForEach(w => wallInfos.Add(_wallInfoProvider.Provide(w)));

            // Each curve is compared with the first after projection onto the Z=0 plane, so a
            // single wall always matches itself. An empty list also passes, because All never runs
            // its lambda; the vertical path then throws on its first index and returns null from
            // its outer catch.
            if (wallInfos.All(x => wallInfos[0].OriginalWallInfo.LC.
            AreEqualOnPlane(x.OriginalWallInfo.LC, XYZ.Zero.NewPlane(XYZ.BasisZ))))
            {

                return ConnectHorizontalWalls(walls);

            }
            else
            {

                return ConnectInLineWalls(wallInfos);

            }

        }

        private List<Wall>? ConnectInLineWalls(List<WallInfo> wallInfos)
        {

            List<Wall>? ret = null;

            try
            {

                var curves = wallInfos.Select(x => x.OriginalWallInfo.LC).ToList();

                // A null result means the curves could not be joined, and the method returns null
                // without touching the document.
                Curve newCurve = curves.ConnetToBiggestArc();


                if (newCurve != null)
                {
                    var sp = newCurve.GetEndPoint(0);

                    // If the arc starts at none of the original start points, it is reversed so
                    // that it runs the same way as an original curve; a wall's sides follow its
                    // curve direction.
                    if (!curves.Any(x => x.GetEndPoint(0).IsTwoPointsEqualByDoubleComparison(sp)))
                    {
                        newCurve = newCurve.CreateReversed();
                    }

                    // Called while every original still exists and is described in wallInfos,
                    // before the deletion below.
                    WallInfo.RemoveDuplicateInstanceOpenings(wallInfos);




                    _docH.StartSubTransaction(null);

                    try
                    {




                        var wallElementIds = wallInfos
                            .Select(x => x.OriginalWallInfo.Id.Create())
                            .ToList();

                        _docH.Doc.DeleteElement(wallElementIds);
                        _docH.RegenerateDocument();


                        // Type, level, height, offset and flip all come from the first entry, so
                        // the merged wall follows the first wall of the input list.
                        var newWall = _docH.Doc.
                            NewWall(newCurve,
                            wallInfos[0].OriginalWallInfo.Type,
                            wallInfos[0].OriginalWallInfo.WallLevel,
                            wallInfos[0].OriginalWallInfo.Height,
                            wallInfos[0].OriginalWallInfo.Offset,
                            wallInfos[0].OriginalWallInfo.IsFlipped);


                        if (newWall != null)
                        {
                            _docH.RegenerateDocument();

                            // Only the first piece's parameters are restored, while hosted inserts
                            // from every piece are moved onto the new wall.
                            wallInfos[0].OriginalWallInfo.RestoreParameters(newWall);

                            wallInfos.ForEach(
                                x => x.OriginalWallInfo.RestoreHostInserts(newWall));

                            // Success commits with false here, before the join settings and end
                            // correction below; the failure paths pass true.
                            _docH.CommitSubTransaction(false);

                            var curve = newWall.GetLocationCurveCurve();

                            var sp1 = curve.GetEndPoint(0);

                            // The original whose start or end coincides with the new start point
                            // supplies its join permission at that point. For example, if the arc
                            // starts where the second wall ended, the second wall's setting is
                            // used; with no match the default stays.
                            var startWall = wallInfos
                                    .Find(x => x.OriginalWallInfo.StartPoint.IsTwoPointsEqualByDoubleComparison(sp1) ||
                                    x.OriginalWallInfo.EndPoint.IsTwoPointsEqualByDoubleComparison(sp1));

                            if (startWall != null)
                            {
                                newWall.AllowWallJoinAtEnd(ElementUtils.WallUtils.WallEndType.Start, startWall.OriginalWallInfo.
                                    IsJoinAllowedAtPoint(sp1));
                            }


                            var ep1 = curve.GetEndPoint(1);

                            var endWall = wallInfos
                                    .Find(x => x.OriginalWallInfo.StartPoint.IsTwoPointsEqualByDoubleComparison(ep1) ||
                                    x.OriginalWallInfo.EndPoint.IsTwoPointsEqualByDoubleComparison(ep1));

                            if (endWall != null)
                            {
                                newWall.AllowWallJoinAtEnd(ElementUtils.WallUtils.WallEndType.End, endWall.OriginalWallInfo.
                                    IsJoinAllowedAtPoint(ep1));
                            }

                            // Regenerating before and after the correction lets it see the joins
                            // just set and leaves current geometry for reinsertion.
                            _docH.RegenerateDocument();

                            _wallEndsCorrector.CorrectEndsByNearbyWalls(newWall);

                            _docH.RegenerateDocument();

                            wallInfos.ForEach(
                                x => _instanceOpeningsReinserter.Reinsert(x));

                            ret = new List<Wall> { newWall };


                        }

                        else
                        {
                            _docH.CommitSubTransaction(true);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Once committed above, the sub-transaction stays so, and null is returned.
                        _docH.CommitSubTransaction(true);

                        FileLogigng.WriteLine("Unexpected error:", ex);
                    }


                }

            }

            catch
            {



            }

            // Stays null when the curves do not join, when no wall is created, or when an
            // exception is caught.
            return ret;

        }

        private List<Wall>? ConnectHorizontalWalls(List<Wall> walls)
        {

            List<Wall>? ret = null;

            try
            {

                if (_allLevels == null)
                {
                    _allLevels = _docH.Doc.GetAllLevels();
                }

                var wallInfos = new List<WallInfo>();
                walls.ForEach(w => wallInfos.Add(_wallInfoProvider.Provide(w)));

                // Sorted by the signed height of each base origin above the Z=0 plane. The first
                // entry is then the lowest piece, and the last entry supplies the top.
                wallInfos = wallInfos.OrderBy(x => x.BaseP.Origin.
                DistanceTo(XYZ.Zero.NewPlane(XYZ.BasisZ), false, 1, -1)).ToList();
                // The lowest piece's base constraint becomes the level of the merged wall.
                var baseLevel = wallInfos[0][BuiltInParameter.WALL_BASE_CONSTRAINT].Value as Level;


                WallInfo.RemoveDuplicateInstanceOpenings(wallInfos);




                _docH.StartSubTransaction(null);

                try
                {

                    var wallElementIds = wallInfos
                        .Select(x => x.WallElement.Id)
                        .ToList();

                    _docH.Doc.DeleteElement(wallElementIds);

                    _docH.RegenerateDocument();

                    // The curve, type, offset and flip come from the lowest piece. The height runs
                    // from its base to the top of the highest piece, so a base at 0 and an upper
                    // top at 6 give 6.
                    var newWall = _docH.Doc.
                        NewWall(wallInfos[0].OriginalWallInfo.LC,
                        wallInfos[0].OriginalWallInfo.Type,
                        baseLevel,
                        wallInfos.FirstOrDefault().BaseP.DistanceTo(wallInfos.LastOrDefault().TopP),
                        wallInfos[0].OriginalWallInfo.Offset,
                        wallInfos[0].OriginalWallInfo.IsFlipped);


                    if (newWall != null)
                    {
                        _docH.RegenerateDocument();

                        // Parameters come from the lowest piece; the lines below then overwrite
                        // the height type, offsets and height.
                        wallInfos[0].RestoreParameters(newWall);

                        // The height type and top offset come from the topmost piece.
                        wallInfos[0][BuiltInParameter.WALL_HEIGHT_TYPE].
                            P[newWall] = wallInfos.LastOrDefault()[BuiltInParameter.WALL_HEIGHT_TYPE].Value;

                        // Keeping the lowest piece's base offset makes the merged wall start where
                        // the bottom piece started.
                        wallInfos[0][BuiltInParameter.WALL_BASE_OFFSET].
                            P[newWall] = wallInfos[0][BuiltInParameter.WALL_BASE_OFFSET].Value;

                        wallInfos[0][BuiltInParameter.WALL_TOP_OFFSET].
                            P[newWall] = wallInfos.LastOrDefault()[BuiltInParameter.WALL_TOP_OFFSET].Value;

                        // Written again after the height type is set, using the same base-to-top
                        // span that was passed to NewWall.
                        wallInfos[0][BuiltInParameter.WALL_USER_HEIGHT_PARAM].
                            P[newWall] = wallInfos.FirstOrDefault().BaseP.
                            DistanceTo(wallInfos.LastOrDefault().TopP);

                        // Unlike the in-line path, ends are corrected here before the inserts are
                        // restored and before the commit.
                        _wallEndsCorrector.CorrectEndsByNearbyWalls(newWall);

                        wallInfos.ForEach(
                            x => x.OriginalWallInfo.RestoreHostInserts(newWall));

                        var curve = newWall.GetLocationCurveCurve();

                        var sp = curve.GetEndPoint(0);

                        var startWall = wallInfos
                                .Find(x => x.OriginalWallInfo.StartPoint.IsTwoPointsEqualByDoubleComparison(sp) ||
                                x.OriginalWallInfo.EndPoint.IsTwoPointsEqualByDoubleComparison(sp));

                        if (startWall != null)
                        {
                            newWall.AllowWallJoinAtEnd(ElementUtils.WallUtils.WallEndType.Start, startWall.OriginalWallInfo.
                                IsJoinAllowedAtPoint(sp));
                        }


                        var ep = curve.GetEndPoint(1);

                        var endWall = wallInfos
                                .Find(x => x.OriginalWallInfo.StartPoint.IsTwoPointsEqualByDoubleComparison(ep) ||
                                x.OriginalWallInfo.EndPoint.IsTwoPointsEqualByDoubleComparison(ep));

                        if (endWall != null)
                        {
                            newWall.AllowWallJoinAtEnd(ElementUtils.WallUtils.WallEndType.End, endWall.OriginalWallInfo.
                                IsJoinAllowedAtPoint(ep));
                        }




                        // Committed only after the join permissions are set, then regenerated so
                        // that openings are reinserted against current geometry.
                        _docH.CommitSubTransaction(false);

                        _docH.RegenerateDocument();

                        wallInfos.ForEach(
                            x => _instanceOpeningsReinserter.Reinsert(x));

                        ret = new List<Wall> { newWall };


                    }
                    else
                    {
                        _docH.CommitSubTransaction(true);
                    }

                }
                catch (Exception ex)
                {
                    // Any failure after the deletion commits with true and logs the error, and the
                    // method returns null.
                    _docH.CommitSubTransaction(true);

                    FileLogigng.WriteLine("Unexpected error:", ex);

                }

            }

            catch
            {


            }

            return ret;

        }

    }
}
