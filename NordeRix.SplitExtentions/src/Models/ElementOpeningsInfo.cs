using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.ElementUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.Revit.Extentions.ExplodeWall;

namespace NordeRix.SplitExtentions.Models
{
    /// <summary>
    /// The openings of a host: family openings, rectangular wall openings, openings of its profile
    /// and other hosted instances.
    /// </summary>
    public class ElementOpeningsInfo
    {
        public List<OpeningInformation> Openings { get; set; } = new List<OpeningInformation>();
        public List<SystemOpeningInformation> SystemOpenings { get; set; } = new List<SystemOpeningInformation>();
        public List<ProfileOpeningInformation> ProfileOpenings { get; set; } = new List<ProfileOpeningInformation>();
        public List<HostedElementInformation> HostedElements { get; set; } = new List<HostedElementInformation>();

        /// <summary>
        /// Doors, windows and generic models hosted by the wall are its family openings; its
        /// profile openings are the holes of its side face that no insert explains.
        /// </summary>
        public static ElementOpeningsInfo CollectOpenings(Wall wall)
        {
            var info = new ElementOpeningsInfo();
            var inserts = wall.FindInserts(true, false, false, false).Select(wall.Document.GetElement).ToList();
            foreach (Element insert in inserts)
            {
                if (insert is FamilyInstance instance && IsOpeningCategory(instance.Category))
                {
                    info.Openings.Add(new OpeningInformation(instance));
                }
                else if (insert is Opening opening)
                {
                    info.SystemOpenings.Add(new SystemOpeningInformation(opening));
                }
            }
            var insertBoxes = inserts.Select(e => e.get_BoundingBox(null)).Where(b => b != null).Select(b => b.GetOutline()).ToList();
            PlanarFace side = wall.get_Geometry(new Options()).OfType<Solid>().SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Where(f => f.FaceNormal.CrossProduct(wall.Orientation).IsZeroLength()).OrderByDescending(f => f.Area).FirstOrDefault();
            // The holes go onto the vertical plane through the location curve, where the wall's profile lies.
            Plane plane = PlaneUtils.NewPlane(wall.Orientation, ((LocationCurve)wall.Location).Curve.GetEndPoint(0));
            foreach (EdgeArray loop in side?.EdgeLoops.Cast<EdgeArray>().Skip(1) ?? Enumerable.Empty<EdgeArray>())
            {
                List<Curve> curves = loop.Cast<Edge>().Select(e => e.AsCurve()).ToList();
                if (!insertBoxes.Any(b => curves.All(c => b.Contains(c.GetEndPoint(0), 1e-6))))
                {
                    info.ProfileOpenings.Add(new ProfileOpeningInformation(curves.Select(c => c.CurveProjectionOnPlane(plane)).ToList().GetCurveArray()));
                }
            }
            return info;
        }

        /// <summary>The loop turned to start with its first curve that does not run along the horizontal direction.</summary>
        public static List<Curve> GetSequenceStartingWithNotHorizontalLine(List<Curve> loop, XYZ horizontal)
        {
            int first = loop.FindIndex(c => System.Math.Abs(System.Math.Abs(c.GetVectorOfCurve().DotProduct(horizontal.Normalize())) - 1) > PointUtils.Tolerance);
            return first <= 0 ? loop : loop.Skip(first).Concat(loop.Take(first)).ToList();
        }

        private static bool IsOpeningCategory(Category category)
        {
            var id = category?.Id.Value;
            return id == (long)BuiltInCategory.OST_Doors || id == (long)BuiltInCategory.OST_Windows || id == (long)BuiltInCategory.OST_GenericModel;
        }
    }

    public static class ElementOpeningsInfoExtensions
    {
        public static List<Curve> GetSequenceStartingWithNotHorizontalLine(this List<Curve> loop, XYZ horizontal) =>
            ElementOpeningsInfo.GetSequenceStartingWithNotHorizontalLine(loop, horizontal);
    }
}
