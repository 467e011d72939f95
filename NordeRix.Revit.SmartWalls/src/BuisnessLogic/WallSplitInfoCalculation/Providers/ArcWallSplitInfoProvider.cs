/*
 * Splits an arc wall's location curve where the given grid planes project onto it and turns each
 * piece into a WallSplitInfo. Each split peels off the front piece and keeps the remainder for the
 * next grid, so the final remainder becomes the last piece. Any exception is logged and null is
 * returned instead of a list.
 */
namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitInfoCalculation.Providers {

    using NordeRix.Common.ValueProviders.Interfaces;
    using NordeRix.ElementExtentions;
    using NordeRix.ElementUtils.GridUtils;
    using NordeRix.Geometry;
    using NordeRix.LoggingUtility;
    using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
    using NordeRix.Revit.SmartWalls.Classes.WallInformation;

    using Autodesk.Revit.DB;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using XYZ = Autodesk.Revit.DB.XYZ;

    /// <summary>
    /// ArcWallSplitInfoProvider class is responsible for providing split information for arc walls.
    /// </summary>
    internal class ArcWallSplitInfoProvider : IValueProvider<Tuple<Wall, List<GridPlane>, SplitWallsConfig, double>, List<WallSplitInfo>>  {

        private DocumentContainer _docH;

        public ArcWallSplitInfoProvider(DocumentContainer docH) {
            _docH = docH;
        }

        public List<WallSplitInfo> Provide(Tuple<Wall, List<GridPlane>, SplitWallsConfig, double> item) {
            List<WallSplitInfo> ret = new List<WallSplitInfo>();
            try {
                var gapDistance = item.Item4;
                var curWi = new OriginalWallInformation(item.Item1);

                var lc = curWi.LC.Clone();
                var sp = lc.GetEndPoint(0);

                // Sorting by arc distance from the start point means each grid point lies on the
                // remainder still being split. lc must be an Arc here, otherwise the cast yields
                // null and the call throws into the catch.
                var gl = item.Item2.OrderBy(x => (lc as Arc).GetDistanceOnArc(sp, x.GridPoint)).ToList();

                List<Curve> curves = new List<Curve>();

                foreach (var gridPlane in gl) {
                    var point = lc.GetPointProjected(gridPlane.GridPoint);
                    var divArc = lc.SplitCurve(point, _docH.UiApp.Application.ShortCurveTolerance, true);
                    // A grid whose split does not yield exactly two pieces is skipped, and lc
                    // stays as it was.
                    if (divArc != null && divArc.Count == 2) {
                        lc = divArc[1];
                        curves.Add(divArc[0]);
                    }
                }
                curves.Add(lc);

                var index = 0;

                foreach (var curve in curves) {
                    var newWallInfo = new WallSplitInfo(curWi);
                    newWallInfo.SplitProfileCurve = curve;

                    if (gapDistance > 0) {

                        var startTempGap = gapDistance / 2;
                        var endTempGap = gapDistance / 2;

                        // Only inner ends are trimmed, by half the gap each. With a 0.2 gap and
                        // three pieces, the first loses 0.1 at its end, the middle loses 0.1 at
                        // both ends and the last loses 0.1 at its start. A single piece is both
                        // first and last, so it is not trimmed.
                        if (index == 0) {
                            startTempGap = 0;
                        }

                        if (index == curves.Count - 1) {
                            endTempGap = 0;
                        }

                        newWallInfo.SplitProfileCurve = newWallInfo.SplitProfileCurve.LengthenCurve(-startTempGap, -endTempGap);
                    }

                    newWallInfo.GapDistance = gapDistance;

                    // Compares the untrimmed piece's endpoints with the original wall's endpoints,
                    // not the trimmed SplitProfileCurve.
                    if (curve.GetEndPoint(0).IsTwoPointsEqualByDoubleComparison(curWi.StartPoint)) {
                        newWallInfo.StartIsNewEnd = false;
                    }

                    if (curve.GetEndPoint(1).IsTwoPointsEqualByDoubleComparison( curWi.EndPoint)) {
                        newWallInfo.EndIsNewEnd = false;
                    }

                    ret.Add(newWallInfo);
                    index += 1;
                }

            } catch (Exception ex) {
                FileLogigng.WriteLine("Unexpected error:", ex);
                ret = null;
            }

            return ret;
        }
    }
}
