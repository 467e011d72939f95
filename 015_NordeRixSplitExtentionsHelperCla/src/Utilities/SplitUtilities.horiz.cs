using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.SplitExtentions.Utilities
{
    public static partial class SplitUtilities
    {
        /// <summary>
        /// Pieces of the spacing with a gap between them, from the start (or the end): the split
        /// points lie in the middle of the gaps, so the first piece's outer end has no gap.
        /// </summary>
        public static List<Curve> SplitBySpacing(Curve curve, double spacing, double gap, bool fromStart) =>
            Split(curve, spacing, l => Steps(spacing + gap / 2, spacing + gap, l).Select(d => fromStart ? d : l - d));

        /// <summary>Equal pieces with a gap between them, as few as keep each one no longer than the spacing.</summary>
        public static List<Curve> SplitByMaximalSpacing(Curve curve, double spacing, double gap) =>
            Split(curve, spacing, l =>
            {
                int count = (int)Math.Ceiling((l + gap) / (spacing + gap) - Tolerance);
                double piece = (l - (count - 1) * gap) / count;
                return Enumerable.Range(1, Math.Max(0, count - 1)).Select(i => i * (piece + gap) - gap / 2);
            });
    }
}
