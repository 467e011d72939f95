/*
 * Computes a wall's split points from the joints between the curves of its top boundary. Provide
 * runs TopBoundaryProfile, then removes duplicate points and orders them along the wall's profile
 * curve. TopBoundaryProfile walks each adjacent pair of top-side curves and drops their shared
 * point perpendicularly onto the wall's location-line curve. It then shifts that point by half the
 * split gap along or against rightDir, depending on the curve kinds and angles at the joint.
 * FindMaxDistFromGround settles the side when both curves are arcs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Persistance.Providers;
using NordeRix.Utilities;
using NordeRix.Utilities.Extensions;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers
{
    public class SplitPointsByTopBoundaryProvider : IValueProvider<WallInfo, List<XYZ>>
    {
        private DocumentContainer _docH;
        private ElementSplitPointsProvider _elementSplitPointsProvider;
        /// <summary>
        /// Selects the branch in Provide. The one-argument constructor leaves it at the enum's
        /// default value, and only TopBoundaryProfile yields points.
        /// </summary>
        private SpacingType _spacingType;

        public SplitPointsByTopBoundaryProvider(DocumentContainer docH)
        {
            _docH = docH;
            _elementSplitPointsProvider = new ElementSplitPointsProvider(_docH.Doc);
        }
        public SplitPointsByTopBoundaryProvider(DocumentContainer docH, SpacingType spacingType)
        {
            _docH = docH;
            _spacingType = spacingType;
            _elementSplitPointsProvider = new ElementSplitPointsProvider(_docH.Doc);
        }

        /// <summary>
        /// Returns null for any other spacing type. Any exception is swallowed here without
        /// logging, and points is returned as it stood.
        /// </summary>
        public List<XYZ> Provide(WallInfo item)
        {
            List<XYZ> points = null;
            try
            {
                switch (_spacingType)
                {
                    case SpacingType.TopBoundaryProfile:
                        points = TopBoundaryProfile(_spacingType, item);
                        break;
                }

                if (!points.IsNullOrEmptyIList())
                {
                    points = points.GetDistinctPoints();
                    if (!points.IsNullOrEmptyIList())
                    {
                        if (item?.WallProfile.ProfileCurve is Arc)
                        {
                            var endPoint = CurveUtils.GetEndPoint(item.WallProfile.ProfileCurve, 0);
                            points = points.OrderBy(x => (item.WallProfile.ProfileCurve as Arc).GetDistanceOnArc(endPoint, x)).ToList();
                        }
                        else
                        {
                            points = points.SortPointsInDirection(item?.WallProfile.ProfileCurve.GetVectorOfCurve());
                        }
                    }
                }
            }
            catch
            {
            }

            return points;
        }

        private List<XYZ> TopBoundaryProfile(SpacingType spacingType, WallInfo wallInfo)
        {
            List<XYZ> points = new List<XYZ>();

            try
            {
                // Split points come only from joints between neighbouring curves, so at least two
                // top-side curves are needed; with fewer, the empty list is returned.
                if (!wallInfo.WallProfile.ProfileByVectors?.TopSide.IsNullOrEmptyIList() == true && wallInfo.WallProfile.ProfileByVectors.TopSide.Count > 1)
                {
                    var curves = wallInfo.WallProfile.ProfileByVectors.TopSide.Select(x => x).ToList();
                    // Connected parallel curves are joined first. If that yields nothing, the
                    // unjoined top-side curves are used instead.
                    curves = curves.ConnectConnectedParallelCurves();
                    if (curves.IsNullOrEmptyIList()) { curves = wallInfo.WallProfile.ProfileByVectors.TopSide.Select(x => x).ToList(); }

                    // Both offsets are half of SplitGap: with SplitGap 0.2, a shifted point moves
                    // 0.1 along or against rightDir.
                    var nTopWallGap = wallInfo.SplitGap / 2;
                    var topWallGap = wallInfo.SplitGap / 2;


                    // Joints are projected onto a copy of the location-line curve lengthened by 10
                    // at each end, so the wall's stored curve is left unchanged.
                    var hostCur = wallInfo.WallProfile.ProfileCurveByLocationLineParam.Clone();
                    hostCur = hostCur.LengthenCurve(10, 10);

                    var rightDir = wallInfo.WallProfile.ProfileByVectors.PV.Right;
                    var topDir = wallInfo.WallProfile.ProfileByVectors.PV.Top;
                    var v = wallInfo.WallProfile.ProfileByVectors.PV.N;

                    // Plane through the host curve's middle with normal topDir; two arcs are
                    // compared by their height above it.
                    var plane = hostCur.MiddlePoint().NewPlane(topDir);

                    // Each pass takes curves i and i+1, so n curves give at most n-1 points. A
                    // pair gives no point when the curves have no connection point or the joint
                    // has no perpendicular foot on the host curve.
                    for (int i = 0; i < curves.Count - 1; i++)
                    {
                        var c1 = curves[i];
                        var c2 = curves[i + 1];

                        var connectionPoint = c1.GetConnectionPoint(c2);
                        if (connectionPoint != null)
                        {
                            var onCurvePoint = connectionPoint.GetOnCurvePerpendicular(hostCur, false);

                            if (onCurvePoint != null)
                            {
                                // angle1 runs from topDir to c1's direction leaving the joint, and
                                // angle2 from c2's direction to topDir, both measured in the plane
                                // with normal N.
                                var angle1 = topDir.GetAngleOnPlane(c1.GetVectorFromPoint(connectionPoint, true), v);
                                var angle2 = c2.GetVectorFromPoint(connectionPoint, true).GetAngleOnPlane(topDir, v);

                                if (c1 is Line && c2 is Line)
                                {
                                    // When c2 leaves the joint opposite to topDir, this joint gets
                                    // no point.
                                    if (angle2.IsAngle180()) continue;

                                    // When c2 leaves along topDir, the point is shifted against
                                    // rightDir and i is bumped, so the following pair (c2, c3) is
                                    // skipped too.
                                    if (angle2.IsAngle0())
                                    {
                                        onCurvePoint = onCurvePoint + rightDir.Negate() * nTopWallGap;
                                        i++;
                                    }
                                    else if (angle1.IsAngle0())
                                    {
                                        onCurvePoint = onCurvePoint + rightDir * topWallGap;
                                    }
                                    else if (angle2.IsAngle90() && !angle1.IsAngle0or180())
                                    {
                                        // A right angle at one line, with the other line not
                                        // parallel to topDir, shifts toward that side. A line pair
                                        // that matches none of these branches keeps the unshifted
                                        // foot.
                                        onCurvePoint = onCurvePoint + rightDir.Negate() * nTopWallGap;
                                    }
                                    else if (angle1.IsAngle90() && !angle2.IsAngle0or180())
                                    {
                                        onCurvePoint = onCurvePoint + rightDir * topWallGap;
                                    }
                                }
                                else if (c1 is Line && c2 is Arc)
                                {
                                    // For a line then an arc, the shift is against rightDir unless
                                    // the line runs along or against topDir. The arc-then-line
                                    // case below mirrors this with c2 and rightDir.
                                    if (!angle1.IsAngle0or180())
                                    {
                                        onCurvePoint = onCurvePoint + rightDir.Negate() * nTopWallGap;
                                    }
                                }
                                else if (c1 is Arc && c2 is Line)
                                {
                                    if (!angle2.IsAngle0or180())
                                    {
                                        onCurvePoint = onCurvePoint + rightDir * topWallGap;
                                    }
                                }
                                else if (c1 is Arc && c2 is Arc)
                                {
                                    // For two arcs, the one reaching farther from the reference
                                    // plane decides. A higher c1 moves the point along rightDir, a
                                    // higher c2 moves it against, and equal heights leave it
                                    // unshifted.
                                    var maxDistFromPlace1 = FindMaxDistFromGround(c1, plane);
                                    var maxDistFromPlace2 = FindMaxDistFromGround(c2, plane);

                                    if (maxDistFromPlace1.IsMoreAndNotEqual(maxDistFromPlace2))
                                    {
                                        onCurvePoint = onCurvePoint + rightDir * topWallGap;
                                    }
                                    else if (maxDistFromPlace2.IsMoreAndNotEqual(maxDistFromPlace1))
                                    {
                                        onCurvePoint = onCurvePoint + rightDir.Negate() * nTopWallGap;
                                    }
                                }

                                points.Add(onCurvePoint);
                            }
                        }
                    }

                    // Ordered the same way as in Provide: on arcs by distance along the arc from
                    // the profile's start, otherwise along the curve's direction.
                    if (wallInfo.WallProfile.ProfileCurve is Arc)
                    {
                        var endPoint = CurveUtils.GetEndPoint(wallInfo.WallProfile.ProfileCurve, 0);
                        points = points.OrderBy(x => (wallInfo.WallProfile.ProfileCurve as Arc).GetDistanceOnArc(endPoint, x)).ToList();
                    }
                    else
                    {
                        points = points.SortPointsInDirection(wallInfo.WallProfile.ProfileCurve.GetVectorOfCurve());
                    }
                }
            }
            catch (Exception ex)
            {
                // The points gathered before the failure are still returned.
                FileLogigng.WriteLine("Unexpected error:", ex);
            }

            return points;
        }

        /// <summary>
        /// Returns the largest distance from the curve's sampled points to the plane. With no
        /// points, or on any exception, the result is double.MinValue.
        /// </summary>
        public static double FindMaxDistFromGround(Curve c, Plane groundPlane)
        {
            double max = double.MinValue;
            try
            {
                var points = c.GetCurvePointsAll();

                foreach (var p in points)
                {
                    var dist = p.DistanceTo(groundPlane);

                    if (dist > max)
                    {
                        max = dist;
                    }
                }
            }
            catch
            {
            }

            return max;
        }
    }
}
