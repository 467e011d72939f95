using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.GeometryAnalyzer.Utils;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    public partial class ProfileByVectors
    {
        private BoundingPlanes _bp;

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
