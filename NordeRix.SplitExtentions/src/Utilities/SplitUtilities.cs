using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.SplitExtentions.Utilities
{
    /// <summary>
    /// Splits a curve into pieces by a spacing; the pieces cover the curve from its start to its
    /// end. A spacing that is not positive leaves the curve whole.
    /// </summary>
    public static class SplitUtilities
    {
        private const double Tolerance = 1e-6;

        /// <summary>Split points every spacing from the start, the first one offset further.</summary>
        public static List<Curve> GetSplitedCurveBySpacingFromStart(Curve curve, double spacing, double offset) =>
            Split(curve, spacing, l => Steps(offset + spacing, spacing, l));

        public static List<Curve> GetSplitedCurveBySpacingFromEnd(Curve curve, double spacing, double offset) =>
            Split(curve, spacing, l => Steps(offset + spacing, spacing, l).Select(d => l - d));

        /// <summary>Split points every spacing from both ends towards the middle, which takes the rest.</summary>
        public static List<Curve> GetSplitedCurveBySpacingFromBoth(Curve curve, double spacing, double offset) =>
            Split(curve, spacing, l => Steps(offset + spacing, spacing, l / 2 + Tolerance).SelectMany(d => new[] { d, l - d }));

        /// <summary>A split point in the middle and every spacing from it to both ends.</summary>
        public static List<Curve> GetSplitedCurveBySpacingFromMiddle(Curve curve, double spacing) =>
            Split(curve, spacing, l => Steps(0, spacing, l / 2).SelectMany(d => new[] { l / 2 - d, l / 2 + d }));

        /// <summary>A piece of the spacing in the middle and split points every spacing from it to both ends.</summary>
        public static List<Curve> GetSplitedCurveBySpacingInMiddle(Curve curve, double spacing) =>
            Split(curve, spacing, l => Steps(spacing / 2, spacing, l / 2).SelectMany(d => new[] { l / 2 - d, l / 2 + d }));

        public static List<Curve> GetSplitedCurveBySpacingInHalf(Curve curve) => Split(curve, 1, l => new[] { l / 2 });

        /// <summary>Equal pieces, as few as keep each one no longer than the spacing.</summary>
        public static List<Curve> GetSplitedCurveByMaximalSpacing(Curve curve, double spacing) =>
            Split(curve, spacing, l =>
            {
                int count = (int)Math.Ceiling(l / spacing - Tolerance);
                return Enumerable.Range(1, Math.Max(0, count - 1)).Select(i => l * i / count);
            });

        /// <summary>
        /// Pieces of the spacing with a gap between them, from the start (or the end): the split
        /// points lie in the middle of the gaps, so the first piece's outer end has no gap. A split
        /// whose gap would fall in an opening (its start and end distance along the curve) moves
        /// to the opening's near edge, or past its far edge where no piece would be left before
        /// it, and the spacing goes on from there.
        /// </summary>
        public static List<Curve> SplitBySpacing(Curve curve, double spacing, double gap, bool fromStart, IEnumerable<double[]> openings = null) =>
            Split(curve, spacing, l =>
            {
                var fromOrigin = (openings ?? new double[0][]).Select(o => fromStart ? o : new[] { l - o[1], l - o[0] }).ToList();
                return Steps(spacing + gap / 2, spacing + gap, l, (previous, d) =>
                {
                    double[] cut = fromOrigin.FirstOrDefault(o => d + gap / 2 > o[0] + Tolerance && d - gap / 2 < o[1] - Tolerance);
                    return cut == null ? d : cut[0] - gap > previous + gap / 2 + Tolerance ? cut[0] - gap / 2 : cut[1] + gap / 2;
                }).Select(d => fromStart ? d : l - d);
            });

        /// <summary>Equal pieces with a gap between them, as few as keep each one no longer than the spacing.</summary>
        public static List<Curve> SplitByMaximalSpacing(Curve curve, double spacing, double gap) =>
            Split(curve, spacing, l =>
            {
                int count = (int)Math.Ceiling((l + gap) / (spacing + gap) - Tolerance);
                double piece = (l - (count - 1) * gap) / count;
                return Enumerable.Range(1, Math.Max(0, count - 1)).Select(i => i * (piece + gap) - gap / 2);
            });

        /// <summary>Every spacing from the first up to the limit; a fit (of the split before and this one) moves a split, and the next ones follow it.</summary>
        private static IEnumerable<double> Steps(double first, double spacing, double limit, Func<double, double, double> fit = null)
        {
            double previous = first - spacing;
            for (double d = first; d < limit; d += spacing)
            {
                yield return previous = d = fit == null ? d : fit(previous, d);
            }
        }

        private static List<Curve> Split(Curve curve, double spacing, Func<double, IEnumerable<double>> splitDistances)
        {
            double length = curve.Length;
            var distances = new List<double> { 0 };
            if (spacing > Tolerance)
            {
                distances.AddRange(splitDistances(length).Where(d => d > Tolerance && d < length - Tolerance).Distinct().OrderBy(d => d));
            }
            distances.Add(length);
            var pieces = new List<Curve>();
            for (int i = 0; i < distances.Count - 1; i++)
            {
                Curve piece = curve.Clone();
                piece.MakeBound(curve.ComputeRawParameter(distances[i] / length), curve.ComputeRawParameter(distances[i + 1] / length));
                pieces.Add(piece);
            }
            return pieces;
        }
    }
}
