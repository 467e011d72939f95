using Autodesk.Revit.DB;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.Analyzers
{
    public static class CurvesAnalyzer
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
                    left.RemoveAll(c => loop.Any(l => l.AreEqualInAnyDirection(c)));
                }
            }
            return loops;
        }

        /// <summary>
        /// The curves chained into one loop that goes clockwise, seen with right along the given
        /// direction and up along the second, from its lowest-left point (the point nearest the
        /// origin with useOriginForLowestAndLeftCheck); curves shorter than the document's
        /// short-curve tolerance are left out. Null when they don't close.
        /// </summary>
        public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPoint(this List<Curve> curves, XYZ right, XYZ up, double tolerance,
            bool useOriginForLowestAndLeftCheck, Document doc)
        {
            var kept = curves.Where(c => c.Length >= doc.Application.ShortCurveTolerance).ToList();
            var loop = kept.Count == 0 ? null : kept[0].FindContourLoop(kept, tolerance);
            if (loop == null)
            {
                return null;
            }
            var points = loop.Select(c => c.GetEndPoint(0)).ToList();
            double area = points.Select((p, i) => p.DotProduct(right) * points[(i + 1) % points.Count].DotProduct(up)
                - points[(i + 1) % points.Count].DotProduct(right) * p.DotProduct(up)).Sum();
            if (area > 0)
            {
                loop = loop.Select(c => c.CreateReversed()).Reverse().ToList();
            }
            var starts = loop.Select(c => c.GetEndPoint(0)).ToList();
            XYZ first = useOriginForLowestAndLeftCheck ? starts.OrderBy(p => p.GetLength()).First()
                : starts.OrderBy(p => System.Math.Round(p.DotProduct(up) / tolerance)).ThenBy(p => p.DotProduct(right)).First();
            int index = starts.IndexOf(first);
            return loop.Skip(index).Concat(loop.Take(index)).ToList();
        }
    }
}
