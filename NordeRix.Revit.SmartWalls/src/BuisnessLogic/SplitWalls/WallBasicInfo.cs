/*
 * Gathers per-wall data for wall splitting and joining: the wall, a copy of its location curve and
 * whether joins are allowed at each end. Four bounding planes are computed lazily. Base and top
 * planes come from the bounding box corners, and left and right planes sit at the location curve's
 * ends. Lines between opposite planes let the two boundary checks decide whether a point lies
 * within the wall's height or length. Two property-only classes carry temporary join state.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls
{
    /// <summary>
    ///  Basic information and joined information about specific wall
    /// </summary>
    public class WallBasicInfo
    {
        public Wall W { get; set; }
        public Curve LC { get; set; }  // Wall location curve
        public Curve LcForSort { get; set; } // Wall location curve curve for sorting (after setting Z)
        public Curve LcForSortOnBasePlane { get; set; } // Wall location curve curve for sorting based on base level (after setting Z) 
        public bool StartIsAllowedJoin { get; set; }
        public bool EndIsAllowedJoin { get; set; }

        /// <summary>
        /// Cache for BaseP. It is filled on first read once W is set, and its normal points down
        /// (negated Z). Reassigning W does not clear it; only the setter replaces it.
        /// </summary>
        Plane _baseP;
        public Plane BaseP
        {
            get
            {
                if (_baseP is null && W is not null)
                    _baseP = BoundingBoxUtils.GetBoundingBox(W).Min.NewPlane(XYZ.BasisZ.Negate());

                return _baseP;
            }

            set
            {
                _baseP = value;
            }
        }
        Plane _topP;
        /// <summary>
        /// Top plane through the bounding box maximum corner, with normal +Z, so it faces away from
        /// the base plane.
        /// </summary>
        public Plane TopP
        {
            get
            {
                if (_topP is null && W is not null)
                    _topP = BoundingBoxUtils.GetBoundingBox(W).Max.NewPlane(XYZ.BasisZ);

                return _topP;
            }

            set
            {
                _topP = value;
            }
        }

        Plane _leftP;
        public Plane LeftP
        {
            get
            {
                // Both conditions are needed. Without a wall there is no curve, and a plane
                // already set through the setter is kept instead of being recomputed.
                if (_leftP is null && W is not null)
                {
                    Curve lc = LocationUtils.GetLocationCurveCurveAsCopy(W);
                    // An arc's end plane is built by the arc helper at its start point; for any
                    // other curve the plane's normal is the reversed curve direction.
                    if (lc is Arc)
                        _leftP = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(lc as Arc, lc.EndPoint(0), false);
                    else
                        _leftP = lc.EndPoint(0).NewPlane(lc.Direction().Negate());
                }

                return _leftP;
            }

            set
            {
                _leftP = value;
            }
        }
        Plane _rightP;
        public Plane RightP
        {
            get
            {
                // Mirrors LeftP at end index 1. For non-arcs the normal is the curve direction, so
                // the left and right normals point outward from opposite ends.
                if (_rightP is null && W is not null)
                {
                    Curve lc = LocationUtils.GetLocationCurveCurveAsCopy(W);
                    if (lc is Arc)
                        _rightP = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(lc as Arc, lc.EndPoint(1), false);
                    else
                        _rightP = lc.EndPoint(1).NewPlane(lc.Direction());
                }

                return _rightP;
            }

            set
            {
                _rightP = value;
            }
        }

        Curve _curveBetweenBaseAndTopPlanes;
        public Curve CurveBetweenBaseAndTopPlanes
        {
            get
            {
                // Reading BaseP and TopP here can trigger their lazy computation. The segment runs
                // from the base origin to that point placed on the top plane.
                if (_curveBetweenBaseAndTopPlanes == null && BaseP != null && TopP != null)
                    _curveBetweenBaseAndTopPlanes = BaseP.Origin.NewLine(BaseP.Origin.GetOnPlane(TopP), true);

                return _curveBetweenBaseAndTopPlanes;
            }

            set
            {
                _curveBetweenBaseAndTopPlanes = value;
            }
        }

        Curve _curveBetweenLeftAndRightPlanes;
        public Curve CurveBetweenLeftAndRightPlanes
        {
            get
            {
                // Built like the base-top segment, but between the end planes, spanning the wall's
                // length.
                if (_curveBetweenLeftAndRightPlanes == null && LeftP != null && RightP != null)
                    _curveBetweenLeftAndRightPlanes = LeftP.Origin.NewLine(LeftP.Origin.GetOnPlane(RightP), true);

                return _curveBetweenLeftAndRightPlanes;
            }

            set
            {
                _curveBetweenLeftAndRightPlanes = value;
            }
        }
        /// <summary>
        /// Initialised inline so callers can write join data without a null check.
        /// </summary>
        public WallJoinTmpInfo JoinInfo { get; set; } = new WallJoinTmpInfo();

        public WallBasicInfo(Wall w)
        {
            W = w;
            // End index 0 is the start of the location curve and index 1 is the end, matching the
            // Sp and Ep suffixes used in the join info classes.
            StartIsAllowedJoin = WallUtils.IsWallJoinAllowedAtEnd(w, 0);
            EndIsAllowedJoin = WallUtils.IsWallJoinAllowedAtEnd(w, 1);
            LC = LocationUtils.GetLocationCurveCurveAsCopy(w);
        }

        public bool IsInBaseTopBoundaries(XYZ p)
        {
            bool res = false;
            try
            {
                // A plane through p, parallel to the base plane, is intersected with the base-top
                // segment; a non-null result counts as inside. Any exception, for example from a
                // missing wall, yields false rather than propagating.
                res = p.NewPlane(BaseP.Normal).Intersect(CurveBetweenBaseAndTopPlanes, false) is not null;
            }
            catch { }

            return res;
        }
        public bool IsInLeftRightBoundaries(XYZ p)
        {
            bool res = false;
            try
            {
                // The same test along the wall's length: a plane through p parallel to LeftP is
                // intersected with the segment between the end planes.
                res = p.NewPlane(LeftP.Normal).Intersect(CurveBetweenLeftAndRightPlanes, false) is not null;
            }
            catch { }

            return res;
        }
    }
    /// <summary>
    /// Per-wall join state, held on WallBasicInfo.JoinInfo.
    /// </summary>
    public class WallJoinTmpInfo
    {
        public List<Wall> JoinedWithWalls { get; set; } = new List<Wall>();
        public XYZ MoveDir { get; set; }
        public double LeftDist { get; set; }
        /// <summary>
        /// Holds which wall end a join concerns, using the same 0 or 1 indices the constructor
        /// passes to the join-allowed check.
        /// </summary>
        public int End { get; set; }
        public double BaseGap { get; set; }
        public bool JoinChangedAtSp { get; set; }
        public bool JoinChangedAtEp { get; set; }
    }
    /// <summary>
    /// Describes one candidate join between two walls, with each wall's end index, join permissions
    /// at both ends and location curve.
    /// </summary>
    public class WallGeometryJoinTmpInfo
    {
        public Wall W1 { get; set; }
        public Wall W2 { get; set; }
        public int W1End { get; set; }
        public int W2End { get; set; }
        public double Dist { get; set; }
        public double BaseGap { get; set; }
        public double TopGap { get; set; }
        public XYZ MoveDir { get; set; }
        public bool W1IsJoinAllowedAtSp { get; set; }
        public bool W1IsJoinAllowedAtEp { get; set; }
        public bool W2IsJoinAllowedAtSp { get; set; }
        public bool W2IsJoinAllowedAtEp { get; set; }
        public Curve Lc1 { get; set; }
        public Curve Lc2 { get; set; }
    }

}
