using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.Analyzers
{
    public static partial class ProfileByVectorsAnalyzer
    {
        /// <summary>
        /// Moves the curves onto the plane and chains them into loops: the largest is the contour,
        /// turned counterclockwise about pv.N, and the others are inner loops. The contour's curves
        /// whose outside faces pv.Top make the top side.
        /// </summary>
        public static ProfileByVectors GetProfileByVectors(List<Curve> curves, Plane plane, PV pv)
        {
            var loops = ChainLoops(curves.Select(c => c.CurveProjectionOnPlane(plane)).ToList())
                .OrderByDescending(BaseProfileManager.Extent).ToList();
            List<Curve> contour = loops[0];
            if (!CurveLoop.Create(contour).IsCounterclockwise(pv.N))
            {
                contour = contour.Select(c => c.CreateReversed()).Reverse().ToList();
            }
            return new ProfileByVectors
            {
                P = plane,
                PV = pv,
                ContourLoop = contour,
                TopSide = contour.Where(c =>
                    c.ComputeDerivatives(0.5, true).BasisX.Normalize().CrossProduct(pv.N).DotProduct(pv.Top) > Geometry.PointUtils.Tolerance).ToList(),
                InnerLoops = loops.Skip(1).ToList(),
            };
        }

        /// <summary>Curves joined end to start (turned round where needed) into loops, in the order met.</summary>
        private static List<List<Curve>> ChainLoops(List<Curve> curves)
        {
            var loops = new List<List<Curve>>();
            var left = new List<Curve>(curves);
            while (left.Count > 0)
            {
                var loop = new List<Curve> { left[0] };
                left.RemoveAt(0);
                while (!loop.Last().GetEndPoint(1).AreEqual(loop[0].GetEndPoint(0)))
                {
                    XYZ end = loop.Last().GetEndPoint(1);
                    Curve next = left.FirstOrDefault(c => c.GetEndPoint(0).AreEqual(end) || c.GetEndPoint(1).AreEqual(end));
                    if (next == null)
                    {
                        break;
                    }
                    left.Remove(next);
                    loop.Add(next.GetEndPoint(0).AreEqual(end) ? next : next.CreateReversed());
                }
                loops.Add(loop);
            }
            return loops;
        }
    }
}
