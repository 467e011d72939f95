using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.SplitBusinessLogic;
using NordeRix.SplitExtentions.Utilities;

namespace NordeRix.SplitExtentions.Persistance.Providers
{
    /// <summary>
    /// Split points of an element: by a spacing layout along its curve, or at its inserts, on the
    /// element's profile curve and inside it.
    /// </summary>
    public class ElementSplitPointsProvider
    {
        private const double Tolerance = 1e-6;

        public ElementSplitPointsProvider(Document doc)
        {
            Doc = doc;
        }

        public Document Doc { get; }

        /// <summary>
        /// The host curve in pieces by the layout, the pieces shorter than the minimal length
        /// joined by the fixer; null for a layout that is not a spacing. The pieces keep the
        /// spacing with the gap between them. Start and end are the element's as seen from its
        /// exterior side: the location line's end on an element that is not flipped.
        /// </summary>
        public List<Curve> SplitByType(SpacingType spacingType, double spacing, double gap, Curve host, SplitSegmentsByMinimalLengthFixer fixer, ElementInfo elementInfo)
        {
            List<Curve> pieces;
            switch (spacingType)
            {
                case SpacingType.StartWall:
                case SpacingType.EndWall:
                    var openings = elementInfo.FitOpeningsInSplitSegments ? Edges(elementInfo).Select(e => new[] { Along(host, e.Item1), Along(host, e.Item2) }.OrderBy(d => d).ToArray()) : null;
                    pieces = SplitUtilities.SplitBySpacing(host, spacing, gap, (spacingType == SpacingType.StartWall) == elementInfo.IsFlipped, openings);
                    break;
                case SpacingType.FromBoth:
                    pieces = SplitUtilities.GetSplitedCurveBySpacingFromBoth(host, spacing, 0);
                    break;
                case SpacingType.FromMiddle:
                    pieces = SplitUtilities.GetSplitedCurveBySpacingFromMiddle(host, spacing + gap);
                    break;
                case SpacingType.InMiddle:
                    pieces = SplitUtilities.GetSplitedCurveBySpacingInMiddle(host, spacing + gap);
                    break;
                case SpacingType.InHalf:
                    pieces = SplitUtilities.GetSplitedCurveBySpacingInHalf(host);
                    break;
                case SpacingType.MaximalSpacing:
                    pieces = SplitUtilities.SplitByMaximalSpacing(host, spacing, gap);
                    break;
                default:
                    return null;
            }
            return fixer != null ? fixer.Fix(pieces) : pieces;
        }

        /// <summary>Both edges of each insert, half a gap out of it, so the gaps stay beside the insert.</summary>
        public List<XYZ> ProvideAroundInserts(ElementInfo elementInfo) =>
            OnProfile(elementInfo, Edges(elementInfo).SelectMany(e => new[] { e.Item1 - e.Item3 * elementInfo.SplitGap / 2, e.Item2 + e.Item3 * elementInfo.SplitGap / 2 }));

        public List<XYZ> ProvideInMiddleOfInserts(ElementInfo elementInfo) =>
            OnProfile(elementInfo, Edges(elementInfo).Select(e => (e.Item1 + e.Item2) / 2));

        /// <summary>The middle between the facing edges of each two inserts that follow each other.</summary>
        public List<XYZ> ProvideInMiddleBetweenInserts(ElementInfo elementInfo)
        {
            var edges = Edges(elementInfo);
            return OnProfile(elementInfo, edges.Skip(1).Select((e, i) => (edges[i].Item2 + e.Item1) / 2));
        }

        public List<XYZ> ProvideMiddleOfInsertsAndInMiddleBetweenInserts(ElementInfo elementInfo) =>
            ProvideInMiddleOfInserts(elementInfo).Concat(ProvideInMiddleBetweenInserts(elementInfo)).ToList();

        /// <summary>The start and end edge of each insert along the profile direction, with that direction.</summary>
        private static List<System.Tuple<XYZ, XYZ, XYZ>> Edges(ElementInfo elementInfo)
        {
            var edges = new List<System.Tuple<XYZ, XYZ, XYZ>>();
            foreach (HostInsert insert in elementInfo.Inserts ?? new List<HostInsert>())
            {
                Curve line = insert.LocationCurveOnHostLC ?? insert.LocationLine;
                XYZ start = line.GetEndPoint(0);
                XYZ end = line.GetEndPoint(1);
                XYZ direction = (end - start).Normalize();
                edges.Add(System.Tuple.Create(start, end, direction));
            }
            return edges;
        }

        /// <summary>The distance of the point's projection along the curve from its start.</summary>
        private static double Along(Curve curve, XYZ point) =>
            (curve.Project(point).Parameter - curve.GetEndParameter(0)) / (curve.GetEndParameter(1) - curve.GetEndParameter(0)) * curve.Length;

        private static List<XYZ> OnProfile(ElementInfo elementInfo, IEnumerable<XYZ> points)
        {
            Curve profile = elementInfo.ProfileCurve;
            var onProfile = new List<XYZ>();
            foreach (XYZ point in points)
            {
                XYZ projected = profile.Project(point)?.XYZPoint;
                if (projected != null && projected.DistanceTo(profile.GetEndPoint(0)) > Tolerance && projected.DistanceTo(profile.GetEndPoint(1)) > Tolerance)
                {
                    onProfile.Add(projected);
                }
            }
            return onProfile;
        }
    }
}
