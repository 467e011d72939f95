/*
 * Cuts an arc wall's base-offset location curve where grid points project onto it, and describes
 * each resulting piece as a WallSplitInfo. Provide walks the grid planes in list order, and each
 * cut takes the tail left by the previous one. For every piece it then builds a flat four-edge
 * profile through GenerateDummyProfileByVectors and two planes perpendicular to the arc at the
 * piece's ends. Any exception is logged and the pieces collected up to that point are returned.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Utilities;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.GeometryAnalyzer.Utils;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.Geometry.DataClasses;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.WallSplitInfoProvider.Providers
{
    internal class ArcWallSplitInfoProvider : IValueProvider<Tuple<WallInfo, List<GridPlane>>, List<WallSplitInfo>>
    {
        /// <summary>
        /// Supplies the application's short curve tolerance used when cutting the curve.
        /// </summary>
        DocumentContainer _docH;
        public ArcWallSplitInfoProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<WallSplitInfo> Provide(Tuple<WallInfo, List<GridPlane>> item)
        {
            List<WallSplitInfo> wallSplitInfos = new List<WallSplitInfo>();
            try
            {
                WallInfo wallInfo = item.Item1;
                List<GridPlane> gridPlanes = item.Item2;

                Curve profCurve = wallInfo.GetLocationCurveByBaseOffset();
                XYZ startPoint = CurveUtils.GetEndPoint(profCurve, 0);

                List<Curve> splitedCurves = new List<Curve>();

                // Each cut works on the tail left by the previous cut, so the planes need to come
                // in order along the curve from its start. A plane whose projected point does not
                // give exactly two pieces is skipped. Example: three planes that all cut give
                // three kept pieces plus the final tail, four pieces in all.
                foreach (GridPlane gridPlane in gridPlanes)
                {
                    XYZ pointProj = profCurve.GetPointProjected(gridPlane.GridPoint);

                    List<Curve> splitCurves = profCurve.SplitCurve(pointProj, _docH.UiApp.Application.ShortCurveTolerance, true, false);
                    if (splitCurves?.Count == 2)
                    {
                        profCurve = splitCurves[1];

                        splitedCurves.Add(splitCurves[0]);
                    }
                }
                // The last remaining tail is the final piece. With no planes, or no successful
                // cut, it is the whole curve.
                splitedCurves.Add(profCurve);
                foreach (var splitedCurve in splitedCurves)
                {
                    WallSplitInfo wsi = new WallSplitInfo();
                    wsi.SplitProfileCurve = splitedCurve;

                    XYZ startProfileCurveEndPoint = CurveUtils.GetEndPoint(splitedCurve, 0);
                    // The start flag is cleared only when the piece begins at the original wall
                    // start, compared with a double tolerance; otherwise it keeps whatever value
                    // WallSplitInfo sets by default.
                    if (PointUtils.IsTwoPointsEqualByDoubleComparison(startProfileCurveEndPoint, wallInfo.OriginalWallInfo.StartPoint))
                        wsi.StartIsNewEnd = false;

                    XYZ endProfileCurveEndPoint = CurveUtils.GetEndPoint(splitedCurve, 1);
                    if (PointUtils.IsTwoPointsEqualByDoubleComparison(endProfileCurveEndPoint, wallInfo.OriginalWallInfo.EndPoint))
                            wsi.EndIsNewEnd = false;

                    // This profile can be null if the bounding planes come out empty or the build
                    // throws.
                    wsi.ProfileByV = GenerateDummyProfileByVectors(wallInfo, splitedCurve);

                    wsi.PreSplitInfo = new PreSplitInfo();
                    // End planes are built at each piece's own endpoints, so two neighbouring
                    // pieces get planes at the same cut point.
                    wsi.PreSplitInfo.Gp0 = new GridPlane(startProfileCurveEndPoint) {
                        GridsPlane = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(
                            splitedCurve as Arc, startProfileCurveEndPoint, false)
                    };
                    wsi.PreSplitInfo.Gp1 = new GridPlane(endProfileCurveEndPoint)
                    {
                        GridsPlane = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(
                            splitedCurve as Arc, endProfileCurveEndPoint, false)
                    };
                    wallSplitInfos.Add(wsi);
                }

                if (!CollectionUtils.IsNullOrEmptyIList(wallSplitInfos))
                {
                    // Every piece gets the same full list of grid planes, not only the planes at
                    // its own ends.
                    wallSplitInfos.ForEach(x => { x.OriginalWallSplitGridPlanes = gridPlanes; });
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("ArcWallSplitInfoProvider unexpected error", ex);
            }

            return wallSplitInfos;
        }

        /// <summary>
        /// Builds a closed loop from the piece lc: along lc, up at its end, straight back across
        /// the top, then down at its start. The top corners are the endpoints raised by the wall
        /// width along the frame's bottom-to-top vector; for example, with a width of 0.5 each
        /// corner sits 0.5 from its endpoint. Bounding planes come from these four curves with the
        /// original orientation's vectors, and null is returned when they are empty or an exception
        /// occurs.
        /// </summary>
        private ProfileByVectors GenerateDummyProfileByVectors(WallInfo wallInfo, Curve lc) 
        {
            ProfileByVectors? resPbv = null;

            try
            {
                // The wall width is read from the wall element's width parameter and becomes the
                // height of the loop.
                double thickness = wallInfo[BuiltInParameter.WALL_ATTR_WIDTH_PARAM].P[wallInfo.WallElement];
                FrameVectorBase fvBase = new FrameVectorBase(wallInfo.WallElement);
                var origPbv = fvBase.GetPV(wallInfo.OriginalWallInfo.Orientation);

                XYZ lcSP = lc.GetEndPoint(0);
                XYZ lcEP = lc.GetEndPoint(1);

                XYZ lcSPT = lc.GetEndPoint(0) + fvBase.BottomToTop * thickness;
                XYZ lcEPT = lc.GetEndPoint(1) + fvBase.BottomToTop * thickness;

                // The top edge is a straight chord between the raised endpoints, not a copy of the
                // arc.
                Curve lcLeft = lcEPT.NewLine(lcSPT);
                Curve lcBot = lcSPT.NewLine(lcSP);
                Curve lcRight = lcEP.NewLine(lcEPT);

                var bp = BoundingPlanesUtils.CreateBoundingPlanes(new List<Curve>(){lc, lcRight, lcLeft, lcBot}, origPbv);
                if (bp != null && bp.NotEmpty)
                {
                    resPbv = new ProfileByVectors();
                    resPbv.BP = bp;
                    resPbv.Profile = new ProfileCurveModel(new List<Curve>(){lc}, new List<Curve>(){lcBot}, new List<Curve>(){lcRight}, new List<Curve>(){lcLeft});
                }
            }
            catch (Exception ex)  
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }

            return resPbv;
        }
    }
}
