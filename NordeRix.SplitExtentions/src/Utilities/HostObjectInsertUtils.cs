using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Geometry;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.Persistance;

namespace NordeRix.SplitExtentions.Utilities
{
    /// <summary>
    /// Reduces a host's inserts to the stretches of its location curve they cover, and checks
    /// split points against them.
    /// </summary>
    public static class HostObjectInsertUtils
    {
        private const double Tolerance = 1e-6;

        public static List<HostInsert> GetHostInserts(List<OpeningInformation> openings, SplitByElementsSettings config, Curve projectionLine)
        {
            var inserts = new List<HostInsert>();
            foreach (OpeningInformation opening in openings)
            {
                InsertCategory category = GetCategory(opening.Category);
                bool enabled = category == InsertCategory.Door ? config?.IsSplittingByDoorEnabled ?? true
                    : category == InsertCategory.Window ? config?.IsSplittingByWindowEnabled ?? true
                    : config?.IsSplittingByGenericEnabled ?? true;
                ValidationType validation = category == InsertCategory.Door ? config?.DoorDistanceValidationType ?? ValidationType.Distance
                    : category == InsertCategory.Window ? config?.WindowDistanceValidationType ?? ValidationType.Distance
                    : config?.GenerictDistanceValidationType ?? ValidationType.Distance;
                inserts.Add(NewInsert(opening.Guid, opening.BoundingBoxOutline, projectionLine, category, enabled, validation));
            }
            return inserts;
        }

        public static List<HostInsert> GetHostInserts(List<SystemOpeningInformation> openings, SplitByElementsSettings config, Curve projectionLine)
        {
            return openings.Select(o => NewInsert(o.Guid, new Outline(o.Min, o.Max), projectionLine, InsertCategory.System,
                config?.IsSplittingBySystemEnabled ?? true, config?.SystemDistanceValidationType ?? ValidationType.Distance)).ToList();
        }

        /// <summary>
        /// A profile opening is no element: its insert has no Guid and is marked IsProfileOpening.
        /// </summary>
        public static List<HostInsert> GetHostInserts(List<ProfileOpeningInformation> openings, SplitByElementsSettings config, Curve projectionLine)
        {
            var inserts = new List<HostInsert>();
            foreach (ProfileOpeningInformation opening in openings)
            {
                List<XYZ> points = opening.ProfileCurves.Cast<Curve>().SelectMany(c => c.Tessellate()).ToList();
                var outline = new Outline(points[0], points[0]);
                points.ForEach(outline.AddPoint);
                HostInsert insert = NewInsert(null, outline, projectionLine, InsertCategory.System,
                    config?.IsSplittingBySystemEnabled ?? true, config?.SystemDistanceValidationType ?? ValidationType.Distance);
                insert.IsProfileOpening = true;
                inserts.Add(insert);
            }
            return inserts;
        }

        /// <summary>
        /// The part of the projection curve that the outline's corners project onto; an outline
        /// with no extent along the curve gives a piece too short to be a proper width.
        /// </summary>
        public static Curve GetLocationLineBasedOnOutline(Outline outline, Curve projectionLine)
        {
            XYZ min = outline.MinimumPoint, max = outline.MaximumPoint;
            double z = projectionLine.GetEndPoint(0).Z;
            var parameters = new[] { new XYZ(min.X, min.Y, z), new XYZ(min.X, max.Y, z), new XYZ(max.X, min.Y, z), new XYZ(max.X, max.Y, z) }
                .Select(p => projectionLine.Project(p).Parameter).ToList();
            Curve line = projectionLine.Clone();
            line.MakeBound(parameters.Min(), System.Math.Max(parameters.Max(), parameters.Min() + Tolerance));
            return line;
        }

        /// <summary>
        /// True when a gap of the given width centred on the point reaches into an insert; with no
        /// gap the point must lie inside it. Profile openings are left to the check below.
        /// </summary>
        public static bool IsGapAroundAnyInsertLocation(XYZ point, double gap, List<HostInsert> inserts) =>
            inserts.Any(i => !i.IsProfileOpening && i.IsProperWidth && IsGapInInsert(point, gap, i));

        public static bool IsGapAroundAnyProfileOpening(XYZ point, double gap, List<HostInsert> inserts) =>
            inserts.Any(i => i.IsProfileOpening && i.IsProperWidth && IsGapInInsert(point, gap, i));

        /// <summary>
        /// Inserts that overlap along the host are cut at each other's ends, so the result holds
        /// the remainders and the shared parts once each.
        /// </summary>
        public static List<HostInsert> GetHostInsertSplitedByIntersections(this List<HostInsert> inserts)
        {
            var result = new List<HostInsert>();
            foreach (HostInsert insert in inserts)
            {
                Curve curve = insert.LocationLine;
                var cuts = inserts.Where(o => o != insert).SelectMany(o => new[] { o.LocationLine.GetEndPoint(0), o.LocationLine.GetEndPoint(1) })
                    .Select(p => curve.Project(p)).Where(r => r.Distance < Tolerance).Select(r => r.Parameter)
                    .Where(t => t > curve.GetEndParameter(0) + Tolerance && t < curve.GetEndParameter(1) - Tolerance).Distinct().OrderBy(t => t).ToList();
                cuts.Insert(0, curve.GetEndParameter(0));
                cuts.Add(curve.GetEndParameter(1));
                for (int i = 0; i < cuts.Count - 1; i++)
                {
                    Curve piece = curve.Clone();
                    piece.MakeBound(cuts[i], cuts[i + 1]);
                    if (!result.Any(r => IsSameCurve(r.LocationLine, piece)))
                    {
                        result.Add(new HostInsert(insert.Guid, piece, insert.Category, piece.Length, insert.IsProperWidth, insert.IsSplittingEnabled,
                            insert.IsDistanceValidation, insert.SplittingType) { IsProfileOpening = insert.IsProfileOpening });
                    }
                }
            }
            return result;
        }

        private static HostInsert NewInsert(string guid, Outline outline, Curve projectionLine, InsertCategory category, bool enabled, ValidationType validation)
        {
            Curve line = GetLocationLineBasedOnOutline(outline, projectionLine);
            return new HostInsert(guid, line, category, line.Length, line.Length > LineUtils.ShortCurveTolerance, enabled, validation == ValidationType.Distance, InsertSplittingType.Avoid);
        }

        private static bool IsGapInInsert(XYZ point, double gap, HostInsert insert)
        {
            Curve curve = insert.LocationLine;
            XYZ p = new XYZ(point.X, point.Y, curve.GetEndPoint(0).Z);
            double distance = curve.Distance(p);
            bool atEnd = p.DistanceTo(curve.GetEndPoint(0)) < Tolerance || p.DistanceTo(curve.GetEndPoint(1)) < Tolerance;
            return distance < gap / 2 - Tolerance || (distance < Tolerance && !atEnd);
        }

        private static bool IsSameCurve(Curve a, Curve b) =>
            a.GetEndPoint(0).IsAlmostEqualTo(b.GetEndPoint(0)) && a.GetEndPoint(1).IsAlmostEqualTo(b.GetEndPoint(1));

        private static InsertCategory GetCategory(Category category)
        {
            long id = category?.Id.Value ?? 0;
            return id == (long)BuiltInCategory.OST_Doors ? InsertCategory.Door : id == (long)BuiltInCategory.OST_Windows ? InsertCategory.Window : InsertCategory.Generic;
        }
    }
}
