using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.Geometry;
using NordeRix.GeometryAnalyzer.ValueObjects;

namespace NordeRix.SplitExtentions.SplitBusinessLogic
{
    public static class ProfileByVectorsSplitUtils
    {
        /// <summary>
        /// The profile cut by the plane: first the part behind the plane (against its normal), then
        /// the part in front of it; a part the plane leaves empty is null. The cut closes each part
        /// with a line along the plane; inner loops go with the part they lie in.
        /// </summary>
        public static List<ProfileByVectors> SplitProfileByPlane(this ProfileByVectors profile, Plane plane, DocumentContainer docH)
        {
            double tolerance = docH?.ShortCurveTolerance ?? PointUtils.Tolerance;
            return new List<ProfileByVectors> { Part(profile, plane, -1, tolerance), Part(profile, plane, 1, tolerance) };
        }

        private static ProfileByVectors Part(ProfileByVectors profile, Plane plane, int side, double tolerance)
        {
            double Side(XYZ p) => side * (p - plane.Origin).DotProduct(plane.Normal);
            var pieces = new List<Curve>();
            foreach (Curve curve in profile.ContourLoop)
            {
                XYZ cut = IntersectionUtils.CurvePlaneIntersection(curve, plane, false);
                List<Curve> parts = cut == null ? null : curve.SplitCurve(cut, tolerance, true);
                pieces.AddRange(parts ?? new List<Curve> { curve });
            }
            var kept = pieces.Where(c => Side(c.Evaluate(0.5, true)) > 0).ToList();
            if (kept.Count == 0)
            {
                return null;
            }
            if (kept.Count == pieces.Count)
            {
                return profile;
            }
            // Kept pieces in loop order; where one does not end where the next starts, the cut
            // along the plane joins them.
            int start = pieces.FindIndex(c => Side(c.Evaluate(0.5, true)) > 0 && Side(pieces[(pieces.IndexOf(c) + pieces.Count - 1) % pieces.Count].Evaluate(0.5, true)) <= 0);
            var ordered = pieces.Skip(start).Concat(pieces.Take(start)).Where(kept.Contains).ToList();
            var contour = new List<Curve>();
            for (int i = 0; i < ordered.Count; i++)
            {
                contour.Add(ordered[i]);
                XYZ end = ordered[i].GetEndPoint(1), next = ordered[(i + 1) % ordered.Count].GetEndPoint(0);
                if (end.DistanceTo(next) > tolerance)
                {
                    contour.Add(Line.CreateBound(end, next));
                }
            }
            return new ProfileByVectors
            {
                P = profile.P,
                PV = profile.PV,
                ContourLoop = contour,
                TopSide = profile.TopSide.Where(c => Side(c.Evaluate(0.5, true)) > 0).ToList(),
                InnerLoops = profile.InnerLoops.Where(l => l.All(c => Side(c.GetEndPoint(0)) > 0)).ToList(),
            };
        }
    }
}
