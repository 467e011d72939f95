/*
 * Produces a wall's split points for count-, distance- and insert-based spacing types. Provide
 * dispatches on the configured type. Count and distance types go through ProvideByCurveSplit,
 * which splits the location-line curve into segments and keeps their inner end points. Insert
 * types pass an ElementInfo, built by GetElementInfoFromWallInfo with inserts ordered by
 * OrderInserts, to ElementSplitPointsProvider. Provide then removes duplicates and sorts the
 * points along the profile curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.GeometryUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Comparers;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.Persistance.Providers;
using NordeRix.SplitExtentions.SplitBusinessLogic;
using NordeRix.Utilities;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers
{
    public class SplitPointsProvider : IValueProvider<WallInfo, List<XYZ>>
    {
        private DocumentContainer _docH;
        private ElementSplitPointsProvider _elementSplitPointsProvider;
        /// <summary>
        /// Selects the branch in Provide, and the one-argument constructor leaves it at the enum's
        /// default value. Provide returns null for any type that the switch does not list.
        /// </summary>
        private SpacingType _spacingType;

        public SplitPointsProvider(DocumentContainer docH)
        {
            _docH = docH;
            _elementSplitPointsProvider = new ElementSplitPointsProvider(_docH.Doc);
        }
        public SplitPointsProvider(DocumentContainer docH, SpacingType spacingType)
        {
            _docH = docH;
            _spacingType = spacingType;
            _elementSplitPointsProvider = new ElementSplitPointsProvider(_docH.Doc);
        }

        public List<XYZ> Provide(WallInfo item)
        {
            List<XYZ> points = null;
            try
            {
                switch (_spacingType)
                {
                    case SpacingType.ByCountOnCurveDividedSegments:
                    case SpacingType.ByCountOnLocationPointsOfColumns:
                    case SpacingType.ByMaxDistanceFilter:
                    case SpacingType.ByMaxDistanceIgnoreLastSegmentLength:
                    case SpacingType.ByMaxDistanceIncludeLastSegmentLength:
                    case SpacingType.ByMaxDistanceIgnoreLikeByCount:
                    case SpacingType.ByCountPriority:
                        points = ProvideByCurveSplit(_spacingType, item);
                        break;

                    case SpacingType.AroundInserts:
                        points = ProvideAroundInserts(item);
                        break;

                    case SpacingType.InMiddleOfInserts:
                        points = ProvideInMiddleOfInserts(item);
                        break;

                    case SpacingType.InMiddleBetweenInserts:
                        points = ProvideInMiddleBetweenInserts(item);
                        break;

                    case SpacingType.MiddleOfInsertsAndInMiddleBetweenInserts:
                        points = ProvideMiddleOfInsertsAndInMiddleBetweenInserts(item);
                        break;

                    // This type shares the curve-split path; ProvideByCurveSplit converts it to a
                    // distance-based type first.
                    case SpacingType.CountBasedOnHostLength:
                        points = ProvideByCurveSplit(_spacingType, item);
                        break;
                }

                // Duplicates are removed before sorting. Any exception in dispatch or sorting is
                // swallowed, and points is returned as it stood.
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

        private List<XYZ> ProvideByCurveSplit(SpacingType spacingType, WallInfo wallInfo)
        {
            List<XYZ> points = null;

            try
            {
                List<Curve> curves = null;
                var spacing = wallInfo.Spacing;
                var splitGap = wallInfo.SplitGap;
                var hostCur = wallInfo.WallProfile.ProfileCurveByLocationLineParam.Clone();
                // A fixed count becomes a fixed distance. A curve of length 12 with
                // SplitByFixedNumber 4 gives spacing 3, and the split then runs as
                // ByMaxDistanceIncludeLastSegmentLength. The converted type also feeds the fixer
                // and insert ordering below. A zero count yields a non-finite spacing rather than
                // an exception.
                if (spacingType == SpacingType.CountBasedOnHostLength)
                {
                    spacing = hostCur.ApproximateLength / wallInfo.SplitByFixedNumber;
                    spacingType = SpacingType.ByMaxDistanceIncludeLastSegmentLength;
                }
                var splitFixer = new SplitSegmentsByMinimalLengthFixer(spacingType, wallInfo.MinWallLenght, splitGap);
                var elementInfo = GetElementInfoFromWallInfo(wallInfo, spacingType);
                curves = _elementSplitPointsProvider.SplitByType(spacingType, spacing, splitGap, hostCur, splitFixer, elementInfo);

                if (!curves.IsNullOrEmptyIList())
                {
                    // Merging segment end points and dropping the first and last leaves only the
                    // inner split points. Three segments give four distinct points and two
                    // results; a single segment gives none.
                    points = curves.GetEndPoints(true).GetDistinctPoints().ToList();
                    points?.RemoveAt(points.Count() - 1);
                    points?.RemoveAt(0);

                    // On an arc wall the points lie on the location-line arc. Each is carried to
                    // the profile curve by cutting that curve with the plane perpendicular to the
                    // arc at the point, and points whose plane finds no intersection are dropped.
                    if (wallInfo.WallProfile.ProfileCurve is Arc)
                    {
                        var endPoints = points.Select(x => x).ToList();
                        points.Clear();
                        foreach (var item in endPoints)
                        {
                            var p = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(hostCur as Arc, item, false);

                            var intersectionPoint = IntersectionUtils.CurvePlaneIntersection(wallInfo.WallProfile.ProfileCurve, p, false);
                            if (intersectionPoint != null) { points.Add(intersectionPoint); }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After a logged error, the method returns whatever points held: null if the
                // failure came before the split, otherwise the partly built list.
                FileLogigng.WriteLine("Unexpected error:", ex);
            }

            return points;
        }

        /// <summary>
        /// Copies the wall's curves, gap, spacing, minimal length, opening-fit flag and flip state
        /// into an ElementInfo. Inserts are filled in only when a spacing type is given, and front
        /// and bottom planes only when a part is given. In the part case, the wall's location curve
        /// must be a Line, whose direction is the axis for finding the part's two most distant
        /// points. The first of those points anchors both planes.
        /// </summary>
        public ElementInfo GetElementInfoFromWallInfo(WallInfo wallInfo, SpacingType? spacingType = null, Part part = null)
        {
            var elementInfo = new ElementInfo();
            if (spacingType != null)
            {
                var inserts = OrderInserts(wallInfo, spacingType.Value).ToList();
                elementInfo.Inserts = inserts;
            }

            elementInfo.ProfileCurveByLocationLineParam = wallInfo.WallProfile.ProfileCurveByLocationLineParam;
            elementInfo.SplitGap = wallInfo.SplitGap;
            elementInfo.Spacing = wallInfo.Spacing;
            elementInfo.ProfileCurveDirectionNegate = wallInfo?.WallProfile.ProfileCurve.Direction().Negate();
            elementInfo.ProfileCurveDirection = wallInfo?.WallProfile.ProfileCurve.Direction();
            elementInfo.ProfileCurve = wallInfo.WallProfile.ProfileCurve;
            elementInfo.MinElementLength = wallInfo.MinWallLenght;
            elementInfo.FitOpeningsInSplitSegments = wallInfo.FitOpeningsInSplitSegments;
            elementInfo.IsFlipped = wallInfo.WallElement.Flipped;

            if (part != null)
            {
                var referenceLine = (wallInfo.WallElement.Location as LocationCurve).Curve as Line;
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(part, referenceLine.Direction, out XYZ first, out XYZ second, false, null);
                elementInfo.FrontPlane = Plane.CreateByNormalAndOrigin(wallInfo.WallElement.Orientation, first);
                elementInfo.BottomPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, first);
            }

            return elementInfo;
        }

        /// <summary>
        /// Orders the wall's inserts along the wall. As a side effect, it sets each insert's
        /// LocationCurveOnHostLC to its location line turned to the chosen direction, or on arc
        /// walls to its projection onto the arc through the arc centre.
        /// ByMaxDistanceIgnoreLikeByCount starts from end 1 and walks in the reversed direction;
        /// every other type starts from end 0 and walks forward. On an exception, the inserts come
        /// back in their stored order.
        /// </summary>
        private IEnumerable<HostInsert> OrderInserts(WallInfo wallInfo, SpacingType spacingType)
        {
            var inserts = wallInfo.HostOpeningInserts;
            try
            {
                if (!inserts.IsNullOrEmptyList())
                {
                    var startPoitnt = spacingType == SpacingType.ByMaxDistanceIgnoreLikeByCount ? CurveUtils.GetEndPoint(wallInfo.WallProfile.ProfileCurveByLocationLineParam, 1) : CurveUtils.GetEndPoint(wallInfo.WallProfile.ProfileCurveByLocationLineParam, 0);
                    var direction = spacingType == SpacingType.ByMaxDistanceIgnoreLikeByCount ? wallInfo?.WallProfile.ProfileCurve.Direction().Negate() : wallInfo?.WallProfile.ProfileCurve.Direction();
                    var newHostCurve = wallInfo.WallProfile.ProfileCurveByLocationLineParam.Clone();
                    newHostCurve = newHostCurve.MakeCurveGoDirection(direction);

                    foreach (var item in inserts)
                    {
                        item.LocationCurveOnHostLC = item.LocationLine.MakeCurveGoDirection(direction);

                        if (wallInfo.WallProfile.ProfileCurveByLocationLineParam is Arc)
                        {
                            var newInsertCurve = ProjectionUtils.ProjectLineToArcByArcCenter(item.LocationLine, wallInfo.WallProfile.ProfileCurveByLocationLineParam as Arc, true);
                            if (newInsertCurve != null)
                            {
                                item.LocationCurveOnHostLC = newInsertCurve;
                            }
                        }
                    }

                    // Arc walls order inserts by arc distance from the start point to each
                    // insert's first end. Straight walls compare those ends along the chosen
                    // direction.
                    if (newHostCurve is Arc)
                    {
                        return inserts.OrderBy(x => (wallInfo.WallProfile.ProfileCurveByLocationLineParam as Arc).GetDistanceOnArc(startPoitnt, x.LocationCurveOnHostLC.GetEndPoint(0))).ToList();
                    }

                    return inserts.OrderBy(x => x.LocationCurveOnHostLC.GetEndPoint(0), new XYZ_ByDirectionComparer(direction, false)).ToList();
                }
            }
            catch
            {
            }

            return inserts;
        }

        /// <summary>
        /// Each insert-based provider builds an ElementInfo with ordered inserts and leaves the
        /// point computation to ElementSplitPointsProvider.
        /// </summary>
        private List<XYZ> ProvideAroundInserts(WallInfo wallInfo)
        {
            var elementInfo = GetElementInfoFromWallInfo(wallInfo, SpacingType.AroundInserts);
            return _elementSplitPointsProvider.ProvideAroundInserts(elementInfo);
        }

        private List<XYZ> ProvideInMiddleOfInserts(WallInfo wallInfo)
        {
            var elementInfo = GetElementInfoFromWallInfo(wallInfo, SpacingType.InMiddleOfInserts);
            return _elementSplitPointsProvider.ProvideInMiddleOfInserts(elementInfo);
        }

        private List<XYZ> ProvideInMiddleBetweenInserts(WallInfo wallInfo)
        {
            var elementInfo = GetElementInfoFromWallInfo(wallInfo, SpacingType.InMiddleBetweenInserts);
            return _elementSplitPointsProvider.ProvideInMiddleBetweenInserts(elementInfo);
        }

        /// <summary>
        /// InMiddleBetweenInserts is passed for ordering. OrderInserts only distinguishes
        /// ByMaxDistanceIgnoreLikeByCount, so inserts are ordered forward as for the other insert
        /// types.
        /// </summary>
        private List<XYZ> ProvideMiddleOfInsertsAndInMiddleBetweenInserts(WallInfo wallInfo)
        {
            var elementInfo = GetElementInfoFromWallInfo(wallInfo, SpacingType.InMiddleBetweenInserts);
            return _elementSplitPointsProvider.ProvideMiddleOfInsertsAndInMiddleBetweenInserts(elementInfo);
        }
    }
}
