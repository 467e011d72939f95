using Autodesk.Revit.DB;
using NordeRix.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.Analyzers
{
    public static partial class CurvesAnalyzer
    {
        /// <summary>
        /// The closed loop that starts with the given curve and goes on through the others, each
        /// joined end to start (turned round where needed); null when they don't close.
        /// </summary>
        public static List<Curve> FindContourLoop(this Curve start, List<Curve> curves, double tolerance = PointUtils.Tolerance)
        {
            var loop = new List<Curve> { start };
            var left = curves.Where(c => !ReferenceEquals(c, start)).ToList();
            while (!loop.Last().GetEndPoint(1).IsAlmostEqualTo(start.GetEndPoint(0), tolerance))
            {
                XYZ end = loop.Last().GetEndPoint(1);
                Curve next = left.FirstOrDefault(c => c.GetEndPoint(0).IsAlmostEqualTo(end, tolerance) || c.GetEndPoint(1).IsAlmostEqualTo(end, tolerance));
                if (next == null)
                {
                    return null;
                }
                left.Remove(next);
                loop.Add(next.GetEndPoint(0).IsAlmostEqualTo(end, tolerance) ? next : next.CreateReversed());
            }
            return loop;
        }

        /// <summary>Every closed loop the curves make, each curve used once.</summary>
        public static List<List<Curve>> FindAllPossibleContourLoops(this List<Curve> curves)
        {
            var loops = new List<List<Curve>>();
            var left = new List<Curve>(curves);
            while (left.Count > 0)
            {
                var loop = left[0].FindContourLoop(left);
                left.RemoveAt(0);
                if (loop != null)
                {
                    loops.Add(loop);
                    left.RemoveAll(c => loop.Any(l => l.GetEndPoint(0).IsAlmostEqualTo(c.GetEndPoint(0)) && l.GetEndPoint(1).IsAlmostEqualTo(c.GetEndPoint(1))
                        || l.GetEndPoint(0).IsAlmostEqualTo(c.GetEndPoint(1)) && l.GetEndPoint(1).IsAlmostEqualTo(c.GetEndPoint(0))));
                }
            }
            return loops;
        }
    }
}
