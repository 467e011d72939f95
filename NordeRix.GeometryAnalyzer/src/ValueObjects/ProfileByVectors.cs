using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.Enums;
using NordeRix.GeometryAnalyzer.Utils;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    /// <summary>A profile in its plane P, read through the directions PV.</summary>
    public class ProfileByVectors
    {
        private BoundingPlanes _bp;

        public Plane P { get; set; }
        public PV PV { get; set; }

        /// <summary>The outline, counterclockwise about PV.N.</summary>
        public List<Curve> ContourLoop { get; set; } = new List<Curve>();

        /// <summary>The outline's curves from the first whose outside faces up (PV.Top) to the last, steps between them included.</summary>
        public List<Curve> TopSide { get; set; } = new List<Curve>();

        /// <summary>Loops inside the outline (openings).</summary>
        public List<List<Curve>> InnerLoops { get; set; } = new List<List<Curve>>();

        /// <summary>The planes bounding the outline, worked out from it unless given.</summary>
        public BoundingPlanes BP
        {
            get => _bp ?? (ContourLoop.Count > 0 && PV != null ? _bp = BoundingPlanesUtils.CreateBoundingPlanes(ContourLoop, PV) : null);
            set => _bp = value;
        }

        /// <summary>The sides of a profile built from them rather than from an outline.</summary>
        public ProfileCurveModel Profile { get; set; }

        public List<Curve> ContourLoopCounterclockwise =>
            PV == null || ContourLoop.Count == 0 || CurveLoop.Create(ContourLoop).IsCounterclockwise(PV.N)
                ? ContourLoop.ToList()
                : ContourLoop.Select(c => c.CreateReversed()).Reverse().ToList();

        /// <summary>The outline and then the inner loops.</summary>
        public List<Curve> AllProfileCurves => ContourLoop.Concat(InnerLoops.SelectMany(l => l)).ToList();

        /// <summary>The counterclockwise outline from its leftmost curve, then the inner loops as they are.</summary>
        public List<Curve> AllProfileCurvesWithContourStartingFromLeftSideCounterclockwise =>
            StartingFromLeftSide(ContourLoopCounterclockwise).Concat(InnerLoops.SelectMany(l => l)).ToList();

        /// <summary>The counterclockwise outline and each inner loop, every loop from its leftmost curve.</summary>
        public List<Curve> AllProfileCurvesStartingFromLeftSideCounterclockwise =>
            StartingFromLeftSide(ContourLoopCounterclockwise).Concat(InnerLoops.SelectMany(StartingFromLeftSide)).ToList();

        public List<List<Curve>> InnerClosedLoops => InnerLoops.Where(l => l.IsClosedLoop(Geometry.PointUtils.Tolerance)).ToList();

        /// <summary>The outline's width along PV.Right, at the height of its lowest point.</summary>
        public Line LeftToRightLine
        {
            get
            {
                var points = ContourLoop.SelectMany(c => c.Tessellate()).ToList();
                XYZ left = points.OrderBy(p => p.DotProduct(PV.Right)).First(), right = points.OrderBy(p => p.DotProduct(PV.Right)).Last();
                XYZ low = points.OrderBy(p => p.DotProduct(PV.Top)).First();
                XYZ Down(XYZ p) => p - PV.Top * (p - low).DotProduct(PV.Top);
                return Line.CreateBound(Down(left), Down(right));
            }
        }

        /// <summary>Moves the profile's plane and curves by the transform; its bounding planes are worked out again.</summary>
        public void ApplyTransform(Transform transform)
        {
            P = Plane.CreateByNormalAndOrigin(transform.OfVector(P.Normal), transform.OfPoint(P.Origin));
            ContourLoop = ContourLoop.Select(c => c.CreateTransformed(transform)).ToList();
            TopSide = TopSide.Select(c => c.CreateTransformed(transform)).ToList();
            InnerLoops = InnerLoops.Select(l => l.Select(c => c.CreateTransformed(transform)).ToList()).ToList();
            BP = null;
        }

        /// <summary>
        /// The outline swept from the profile's plane along the direction by the depth; with
        /// withInnerLoops the openings stay holes through it.
        /// </summary>
        public Solid GetSolidForContour(XYZ direction, double depth, bool withInnerLoops = false)
        {
            var loops = new List<CurveLoop> { CurveLoop.Create(ContourLoop) };
            if (withInnerLoops)
            {
                loops.AddRange(InnerLoops.Select(CurveLoop.Create));
            }
            return GeometryCreationUtilities.CreateExtrusionGeometry(loops, direction, depth);
        }

        /// <summary>Each closed inner loop turned to start with its lowest curve.</summary>
        public void MakeInnerLoopsGoFromBottomIfPossible()
        {
            InnerLoops = InnerLoops.Select(l =>
            {
                if (!l.IsClosedLoop(Geometry.PointUtils.Tolerance))
                {
                    return l;
                }
                int first = l.IndexOf(l.OrderBy(c => c.Evaluate(0.5, true).DotProduct(PV.Top)).First());
                return l.Skip(first).Concat(l.Take(first)).ToList();
            }).ToList();
        }

        /// <summary>
        /// The outline's curves on the bounding plane of the position; Face takes those on any of
        /// the four planes round the outline.
        /// </summary>
        public List<Curve> GetSideCurvesByBoundingPosition(BoundingPlanePosition position)
        {
            BoundingPlanes bp = BP;
            var planes = position == BoundingPlanePosition.Face ? new[] { bp.Left, bp.Right, bp.Top, bp.Bottom } : new[] { bp.GetPlane(position) };
            return ContourLoop.Where(c => planes.Any(p => p != null && p.IsOnPlane(c.GetEndPoint(0)) && p.IsOnPlane(c.GetEndPoint(1)))).ToList();
        }

        private List<Curve> StartingFromLeftSide(List<Curve> loop)
        {
            if (PV == null || loop.Count == 0)
            {
                return loop;
            }
            int first = loop.IndexOf(loop.OrderByDescending(c => c.Evaluate(0.5, true).DotProduct(PV.Left)).First());
            return loop.Skip(first).Concat(loop.Take(first)).ToList();
        }
    }

    /// <summary>A profile given by its bottom, left, right and top curves.</summary>
    public class ProfileCurveModel
    {
        public ProfileCurveModel(List<Curve> bottom, List<Curve> left, List<Curve> right, List<Curve> top)
        {
            Bottom = bottom;
            Left = left;
            Right = right;
            Top = top;
        }

        public List<Curve> Bottom { get; }
        public List<Curve> Left { get; }
        public List<Curve> Right { get; }
        public List<Curve> Top { get; }
    }
}
