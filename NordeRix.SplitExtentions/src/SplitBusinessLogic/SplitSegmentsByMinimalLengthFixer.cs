using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.SplitExtentions.Enums;

namespace NordeRix.SplitExtentions.SplitBusinessLogic
{
    /// <summary>
    /// Joins a piece that, less its share of the gaps (half a gap at a wall end, a whole one
    /// inside), is shorter than the minimal length to its shorter neighbour. Layouts of equal
    /// pieces are left as they are, so a wall too short for them is reported, not split unevenly.
    /// </summary>
    public class SplitSegmentsByMinimalLengthFixer
    {
        private readonly SpacingType _spacingType;
        private readonly double _minLength;
        private readonly double _gap;

        public SplitSegmentsByMinimalLengthFixer(SpacingType spacingType, double minLength, double gap)
        {
            _spacingType = spacingType;
            _minLength = minLength;
            _gap = gap;
        }

        public List<Curve> Fix(List<Curve> segments)
        {
            var fixedSegments = segments.ToList();
            if (_spacingType == SpacingType.InHalf || _spacingType == SpacingType.MaximalSpacing)
            {
                return fixedSegments;
            }
            int shortIndex;
            while (fixedSegments.Count > 1 && (shortIndex = fixedSegments.FindIndex(s => UsableLength(fixedSegments, s) < _minLength)) >= 0)
            {
                int neighbour = shortIndex == 0 ? 1
                    : shortIndex == fixedSegments.Count - 1 ? shortIndex - 1
                    : fixedSegments[shortIndex - 1].Length <= fixedSegments[shortIndex + 1].Length ? shortIndex - 1 : shortIndex + 1;
                int first = System.Math.Min(shortIndex, neighbour);
                fixedSegments[first] = Join(fixedSegments[first], fixedSegments[first + 1]);
                fixedSegments.RemoveAt(first + 1);
            }
            return fixedSegments;
        }

        private double UsableLength(List<Curve> segments, Curve segment)
        {
            int ends = (segment == segments.First() ? 1 : 0) + (segment == segments.Last() ? 1 : 0);
            return segment.Length - _gap * (2 - ends) / 2;
        }

        private static Curve Join(Curve first, Curve second)
        {
            if (first is Arc)
            {
                return Arc.Create(first.GetEndPoint(0), second.GetEndPoint(1), first.GetEndPoint(1));
            }
            return Line.CreateBound(first.GetEndPoint(0), second.GetEndPoint(1));
        }
    }
}
