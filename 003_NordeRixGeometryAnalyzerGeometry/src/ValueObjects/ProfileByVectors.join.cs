using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.Enums;
using NordeRix.GeometryAnalyzer.Utils;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    public partial class ProfileByVectors
    {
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
            var planes = position == BoundingPlanePosition.Face ? new[] { bp.Left, bp.Right, bp.Top, bp.Bottom }
                : new[] { bp.FindPlaneByNormal(position == BoundingPlanePosition.Left ? PV.Left : position == BoundingPlanePosition.Right ? PV.Right
                    : position == BoundingPlanePosition.Top ? PV.Top : position == BoundingPlanePosition.Bottom ? PV.Top.Negate()
                    : position == BoundingPlanePosition.Front ? PV.N : PV.N.Negate()) };
            return ContourLoop.Where(c => planes.Any(p => p != null && p.IsOnPlane(c.GetEndPoint(0)) && p.IsOnPlane(c.GetEndPoint(1)))).ToList();
        }
    }
}
