/*
 * Pairs a wall produced by a split with its WallSplitInfo and derives bounding planes from that
 * wall, each on first read. The base and top planes come from the bounding box's minimum and
 * maximum points, with normals +Z and −Z. The left and right planes sit at the location curve's
 * start and end: for an arc they are perpendicular to it, and for a line the normal is the line
 * direction, negated at the start. The curve between each pair of opposite planes runs from one
 * plane's origin to the point GetOnPlane gives on the other plane. The boundary tests use these
 * curves, and any exception makes them return false.
 */
using Autodesk.Revit.DB;
using NordeRix.BimCore.Extentions.Interfaces;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.FramingExtensions4D.Classes.BuildUpWall.GeneratorProfiles;
using NordeRix.GeometryAnalyzer.ValueObjects;

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    public class WallSplitResult
    {
        private WallSplitInfoAdditionalType _additionalType;

        private Plane _leftP;
        private Plane _rightP;
        private Plane _baseP;
        private Plane _topP;

        private Curve _curveBetweenBaseAndTopPlanes;
        private Curve _curveBetweenLeftAndRightPlanes;

        public WallSplitInfoAdditionalType AdditionalType
        {
            get { return _additionalType; }
            set { _additionalType = value; }
        }

        public Wall W { get; private set; }

        public WallSplitInfo SplitInfo { get; private set; }

        public bool IsStartWall { get; set; }
        public bool IsEndWall { get; set; }

        public double BaseGap { get; set; }
        public double TopGap { get; set; }


        public Plane BaseP
        {
            get
            {
                // With no wall, this stays null. That also keeps the dependent curve and the
                // boundary tests from being built.
                if (_baseP == null && W != null)
                {
                    _baseP = W.GetBoundingBox().Min.NewPlane(XYZ.BasisZ);
                }
                return _baseP;
            }
            set => _baseP = value;
        }

        public Plane TopP
        {
            get
            {
                if (_topP == null && W != null)
                {
                    _topP = W.GetBoundingBox().Max.NewPlane(XYZ.BasisZ.Negate());
                }
                return _topP;
            }
            set => _topP = value;
        }

        public Plane LeftP
        {
            get
            {
                if (_leftP == null && W != null)
                {
                    var curve = LocationUtils.GetLocationCurveCurveAsCopy(W);
                    if (curve is Arc)
                    {
                        var arc = curve as Arc;
                        _leftP = arc.GetPerpendicularPlaneOnArcInPoint(curve.EndPoint(0));
                    }
                    else
                    {
                        _leftP = curve.EndPoint(0).NewPlane(curve.Direction().Negate());
                    }
                }
                return _leftP;
            }
            set => _leftP = value;
        }


        public Plane RightP
        {
            get
            {
                if (_rightP == null && W != null)
                {
                    var curve = LocationUtils.GetLocationCurveCurveAsCopy(W);
                    if (curve is Arc)
                    {
                        var arc = curve as Arc;
                        _rightP = arc.GetPerpendicularPlaneOnArcInPoint(curve.EndPoint(1));
                    }
                    else
                    {
                        _rightP = curve.EndPoint(1).NewPlane(curve.Direction());
                    }
                }
                return _rightP;
            }
            set => _rightP = value;
        }


        public Curve CurveBetweenBaseAndTopPlanes
        {
            get
            {
                if (_curveBetweenBaseAndTopPlanes == null && BaseP != null && TopP != null)
                {
                    _curveBetweenBaseAndTopPlanes = BaseP.Origin.NewLine(BaseP.Origin.GetOnPlane(TopP));
                }
                return _curveBetweenBaseAndTopPlanes;
            }
            set => _curveBetweenBaseAndTopPlanes = value;
        }

        public Curve CurveBetweenLeftAndRightPlanes
        {
            get
            {
                if (_curveBetweenLeftAndRightPlanes == null && LeftP != null && RightP != null)
                {
                    _curveBetweenLeftAndRightPlanes = LeftP.Origin.NewLine(LeftP.Origin.GetOnPlane(RightP));
                }
                return _curveBetweenLeftAndRightPlanes;
            }
            set => _curveBetweenLeftAndRightPlanes = value;
        }

        public WallSplitResult(Wall w, WallSplitInfo splitInfo)
        {
            W = w;
            SplitInfo = splitInfo;
        }

        public bool IsInBaseTopBoundaries(XYZ p)
        {
            var split = false;
            try
            {
                // A plane through p parallel to the base plane is intersected with the base-to-top
                // curve, and a non-null intersection counts as inside.
                split = p.NewPlane(BaseP.Normal).Intersect(CurveBetweenBaseAndTopPlanes) != null;
            }
            catch
            {
            }
            return split;
        }

        public bool IsInLeftRightBoundaries(XYZ p)
        {

            var split = false;
            try
            {
                // Gap walls always report false. Otherwise the test is the same as
                // IsInBaseTopBoundaries, using the left plane's normal and the left-to-right
                // curve.
                if (!SplitInfo.PreSplitInfo.IsGapWall)
                {
                    split = p.NewPlane(LeftP.Normal).Intersect(CurveBetweenLeftAndRightPlanes) != null;
                }
            }
            catch
            {
            }
            return split;
        }
    }
}
