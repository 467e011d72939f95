/*
 * Computes cut planes for a straight wall. Split points are found along the wall's location line
 * from its start, and each point gets a plane line that crosses the wall along its orientation.
 * Points come from the shared curve splitter. In maximal-spacing mode they are re-spaced around
 * the wall-type gap; otherwise they are the interior piece ends, shifted by half the gap for
 * start, end and both-ends spacing. Provide always returns a list, which is empty when nothing was
 * split or an exception was logged.
 */
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.LoggingUtility.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.Util;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Utilities;
using NordeRix.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallSplitGridsBySpacingCalculation.Providers
{
    public class StraightWallSplitGridsBySpacingProvider : IValueProvider<Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig>, List<GridPlane>>
    {
        private DocumentContainer _docH;
        private IValueProvider<Tuple<SpacingType, Curve, double>, List<Curve>> _curveSplitBySpacingProvider;
        public StraightWallSplitGridsBySpacingProvider(DocumentContainer docH, IValueProvider<Tuple<SpacingType, Curve, double>, List<Curve>> curveSplitBySpacingProvider)
        {
            _docH = docH;
            _curveSplitBySpacingProvider = curveSplitBySpacingProvider;
        }

        public List<GridPlane> Provide(Tuple<Wall, SpacingType, SplitSettings, SplitWallsConfig> item)
        {
            var lnPlanes = new List<GridPlane>();
            try
            {
                var points = GetSplitPointsBySpacing(item.Item1, item.Item2, item.Item3, item.Item4);

                if (points.Count > 0)
                {
                    var splitedStudByGrids = GetGridPlanesFromPoints(item.Item1, points);
                    if (!CollectionUtils.IsNullOrEmptyIList(splitedStudByGrids))
                    {
                        lnPlanes.AddRange(splitedStudByGrids);
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }
            return lnPlanes;
        }

        public List<XYZ> GetSplitPointsBySpacing(Wall wall, SpacingType spacingType, SplitSettings settings, SplitWallsConfig splitConfig)
        {
            var points = new List<XYZ>();
            var locCurve = wall.GetLocationCurveCurveAsCopy();

            List<XYZ> distinctPoints = null;

            var startToEndVec = wall.GetStartToEndDirectionOfWall();
            // The curve is reversed when it runs against the wall's start-to-end direction, so the
            // split and every offset below are measured from the wall's start.
            if (!VectorUtils.IsVectorsEqual(startToEndVec, locCurve.GetVectorOfCurve()))
            {
                locCurve = locCurve.CreateReversed();
            }

            var gap = splitConfig.GetWallTypeGap(wall);

            var maxStudSpacing = spacingType == SpacingType.MaximalSpacing ? settings.MaxStudSpacing : settings.StudSpacing;
            var splitedCurves = _curveSplitBySpacingProvider.Provide(Tuple.Create(spacingType, locCurve, maxStudSpacing));

            if (!CollectionUtils.IsNullOrEmptyIList(splitedCurves))
            {
                // In maximal spacing with more than two pieces and a positive gap, points are
                // placed directly instead of being taken from the piece ends.
                if (spacingType == SpacingType.MaximalSpacing && splitedCurves?.Count > 2 && gap > 0)
                {
                    // For example, with length 10, 4 pieces and gap 0.2 there are 3 joints, usable
                    // length 9.4 and step 2.35. Points fall at 2.45, 5.0 and 7.55, which leaves
                    // 2.45 to the end, so the layout is symmetric.
                    var separatingCountOfCurves = splitedCurves!.Count - 1;
                    var doubleHorizontalStudCenterForWholePerimeter = gap * separatingCountOfCurves;
                    var totalLength = (locCurve.ApproximateLength - doubleHorizontalStudCenterForWholePerimeter);
                    var oneSplitStepLength = totalLength! / splitedCurves.Count;

                    var point = CurveUtils.GetEndPoint(locCurve, 0) + startToEndVec * (oneSplitStepLength + gap / 2);
                    points.Add(point);
                    // The loop adds Count - 2 more points, which gives one point per joint.
                    for (int i = 1; i < splitedCurves.Count - 1; i++)
                    {
                        point += startToEndVec * (oneSplitStepLength + gap);
                        points.Add(point);
                    }
                }

                // Reached when the re-spacing branch did not run, so the piece ends are used
                // instead.
                if (CollectionUtils.IsNullOrEmptyIList(points))
                {
                    distinctPoints = (splitedCurves!).GetEndPoints(true).GetDistinctPoints();
                    // Removes the last and then the first distinct point so only interior joints
                    // remain.
                    distinctPoints?.RemoveAt(distinctPoints.Count() - 1);
                    distinctPoints?.RemoveAt(0);
                    if (distinctPoints?.Count > 0)
                    {
                        // Only the start, end and both-ends modes are shifted, by half the gap;
                        // other modes keep the joints where they are.
                        if (spacingType == SpacingType.StartWall || spacingType == SpacingType.EndWall || spacingType == SpacingType.FromBoth)
                        {
                            points = GetPointsMovedByStep(distinctPoints, spacingType, gap / 2, startToEndVec);

                        }
                        else
                        {
                            points = distinctPoints;
                        }
                    }
                }
            }

            return points;
        }

        /// <summary>
        /// Gives one plane per point, in the same order as the points.
        /// </summary>
        public static List<GridPlane> GetGridPlanesFromPoints(Wall wall, List<XYZ> splitPoints)
        {
            var gridPlanes = new List<GridPlane>();
            foreach (var pt in splitPoints)
            {
                gridPlanes.Add(GetGridPlaneOfWallByPoint(wall, pt));
            }
            return gridPlanes;
        }

        /// <summary>
        /// The plane line runs through the point along the wall's Orientation and reaches twice the
        /// type width to each side, so it spans the wall's thickness with room to spare.
        /// </summary>
        public static GridPlane GetGridPlaneOfWallByPoint(Wall wall, XYZ point)
        {
            return new GridPlane(LineUtils.NewLineBound(point + wall.Orientation.Negate() * wall.WallType.Width * 2, point + wall.Orientation * wall.WallType.Width * 2), false)
            {
                GridPoint = point
            };
        }


        /// <summary>
        /// Shifts split points by step along the wall direction. StartWall moves them toward the
        /// start and EndWall toward the end. FromBoth moves the first half toward the start and the
        /// second half toward the end. Other types return the points unchanged.
        /// </summary>
        public static List<XYZ> GetPointsMovedByStep(List<XYZ> points, SpacingType spacingType, double step, XYZ startToEndVec)
        {
            var pointsMoved = new List<XYZ>();
            switch (spacingType)
            {
                case SpacingType.StartWall:
                    pointsMoved.AddRange(points!.MovePoints(startToEndVec.Negate() * step));
                    break;
                case SpacingType.EndWall:
                    pointsMoved.AddRange(points!.MovePoints(startToEndVec * step));
                    break;
                case SpacingType.FromBoth:
                    // Zero or one point is returned unmoved.
                    if (points.Count <= 1)
                    {
                        pointsMoved.AddRange(points);
                    }
                    else
                    {
                        // Halves come from integer division. With 5 points, indices 0-1 move back,
                        // 3-4 move forward (starting at the ceiling of 2.5, which is 3), and index
                        // 2 stays put. With 4 points the halves are 0-1 and 2-3.
                        var pointsCount = points.Count / 2;
                        var firstPoints = points.GetRange(0, pointsCount);
                        var secondPointsStart = (int)Math.Ceiling(points.Count / 2.0);

                        var secondPoints = points.GetRange(secondPointsStart, pointsCount).ToList();

                        var firstPointsMoved = firstPoints.MovePoints(startToEndVec.Negate() * step);
                        var secondPointsMoved = secondPoints.MovePoints(startToEndVec * step);

                        pointsMoved.AddRange(firstPointsMoved);
                        if (points.Count % 2 != 0)
                        {
                            var unmoved = points[pointsCount];
                            pointsMoved.Add(unmoved);
                        }
                        pointsMoved.AddRange(secondPointsMoved);
                    }
                    break;
                default:
                    pointsMoved.AddRange(points);
                    break;
            }

            return pointsMoved;
        }
    }
}
