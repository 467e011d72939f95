using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.Enums;
using NordeRix.GeometryAnalyzer.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.Analyzers
{
    public static class ProfileByVectorsAnalyzer
    {
        /// <summary>
        /// Moves the curves onto the plane and chains them into loops: the largest is the contour,
        /// turned counterclockwise about pv.N, and the others are inner loops. The top side runs,
        /// counted round from the lowest curve, from the first of the contour's curves whose outside
        /// faces pv.Top to the last, with the steps between them.
        /// </summary>
        public static ProfileByVectors GetProfileByVectors(List<Curve> curves, Plane plane, PV pv)
        {
            var loops = ChainLoops(curves.Select(c => c.CurveProjectionOnPlane(plane)).ToList())
                .OrderByDescending(BaseProfileManager.Extent).ToList();
            var profile = new ProfileByVectors { P = plane, PV = pv, ContourLoop = loops[0], InnerLoops = loops.Skip(1).ToList() };
            profile.ContourLoop = profile.ContourLoopCounterclockwise;
            int lowest = profile.ContourLoop.IndexOf(profile.ContourLoop.OrderBy(c => c.Evaluate(0.5, true).DotProduct(pv.Top)).First());
            var fromBottom = profile.ContourLoop.Skip(lowest).Concat(profile.ContourLoop.Take(lowest)).ToList();
            bool FacesUp(Curve c) => c.ComputeDerivatives(0.5, true).BasisX.Normalize().CrossProduct(pv.N).DotProduct(pv.Top) > Geometry.PointUtils.Tolerance;
            int first = fromBottom.FindIndex(FacesUp);
            profile.TopSide = first < 0 ? new List<Curve>() : fromBottom.GetRange(first, fromBottom.FindLastIndex(FacesUp) - first + 1);
            return profile;
        }

        /// <summary>As GetProfileByVectors, each loop's lines that follow one another in one direction joined when asked.</summary>
        public static ProfileByVectors GetProfileByVectors(List<Curve> curves, Plane plane, PV pv, bool joinParallelCurves)
        {
            ProfileByVectors profile = GetProfileByVectors(curves, plane, pv);
            if (joinParallelCurves)
            {
                profile.ContourLoop = profile.ContourLoop.ConnectConnectedParallelCurves();
                profile.InnerLoops = profile.InnerLoops.Select(l => l.ConnectConnectedParallelCurves()).ToList();
            }
            return profile;
        }

        /// <summary>
        /// One profile for each separate region of the solid's section nearest the plane: the faces
        /// parallel to the plane there, moved onto it, without curves shorter than the tolerance,
        /// lines that follow one another in one direction joined unless joinParallelCurves is off.
        /// </summary>
        public static List<ProfileByVectors> GetPosibleProfilesFromSolid(Solid solid, Plane plane, PV pv, double tolerance, bool joinParallelCurves = true)
        {
            var faces = solid.Faces.OfType<PlanarFace>().Where(f => Math.Abs(Math.Abs(f.FaceNormal.DotProduct(plane.Normal)) - 1) < 1e-9).ToList();
            if (faces.Count == 0)
            {
                return new List<ProfileByVectors>();
            }
            double Offset(PlanarFace f) => Math.Abs((f.Origin - plane.Origin).DotProduct(plane.Normal));
            double nearest = faces.Min(Offset);
            return faces.Where(f => Offset(f) - nearest < 1e-6)
                .Select(f => GetProfileByVectors(f.GetEdgesAsCurveLoops().SelectMany(l => l).Where(c => c.Length >= tolerance).ToList(), plane, pv, joinParallelCurves))
                .ToList();
        }

        /// <summary>
        /// The two outlines joined where they share lines: each outline's curves are split where the
        /// other's ends touch them, the pieces both have are dropped and the rest chained in the
        /// first profile's plane. The openings of both are kept. Null when they share no line.
        /// </summary>
        public static ProfileByVectors JoinProfilesByCommonLines(ProfileByVectors first, ProfileByVectors second, double tolerance)
        {
            var secondContour = second.ContourLoop.Select(c => c.CurveProjectionOnPlane(first.P)).ToList();
            var firstPieces = SplitAtEnds(first.ContourLoop, secondContour, tolerance);
            var secondPieces = SplitAtEnds(secondContour, first.ContourLoop, tolerance);
            bool Same(Curve c, Curve o) => c.GetEndPoints().All(p => o.GetEndPoints().Any(q => q.IsAlmostEqualTo(p, tolerance)));
            var common = firstPieces.Where(c => secondPieces.Any(o => Same(c, o))).ToList();
            if (common.Count == 0)
            {
                return null;
            }
            var rest = firstPieces.Except(common).Concat(secondPieces.Where(o => !common.Any(c => Same(c, o)))).ToList();
            ProfileByVectors joined = GetProfileByVectors(rest, first.P, first.PV);
            joined.ContourLoop = joined.ContourLoop.ConnectConnectedParallelCurves();
            joined.InnerLoops.AddRange(first.InnerLoops);
            joined.InnerLoops.AddRange(second.InnerLoops.Select(l => l.Select(c => c.CurveProjectionOnPlane(first.P)).ToList()));
            return joined;
        }

        /// <summary>
        /// The two outlines each carried on to the plane between them: the curves of each end face
        /// nearest the plane are swept onto it, and the result is read back as one profile in the
        /// first profile's plane; gaps shorter than the document's short-curve tolerance are left.
        /// Null when the result is not one profile.
        /// </summary>
        public static ProfileByVectors JoinProfilesWithGapToPlaneBetween(ProfileByVectors first, ProfileByVectors second, Plane plane, double tolerance,
            DocumentContainer docH)
        {
            XYZ direction = first.PV.N.Negate();
            const double depth = 0.3;
            Solid solid = BooleanOperationsUtils.ExecuteBooleanOperation(first.GetSolidForContour(direction, depth),
                second.GetSolidForContour(direction, depth), BooleanOperationsType.Union);
            foreach (ProfileByVectors profile in new[] { first, second })
            {
                var position = BoundingPlanePosition.Undefined;
                Plane end = profile.BP.FindNearestParallelPlaneToPlane(plane, ref position);
                if (end == null || Math.Abs(end.DistanceTo(plane)) < docH.ShortCurveTolerance)
                {
                    continue;
                }
                foreach (Curve side in profile.ContourLoop.Where(c => end.IsOnPlane(c.GetEndPoint(0)) && end.IsOnPlane(c.GetEndPoint(1))))
                {
                    Curve moved = side.CurveProjectionOnPlane(plane).CurveProjectionOnPlane(first.P);
                    Curve onFirst = side.CurveProjectionOnPlane(first.P);
                    var loop = new List<Curve>
                    {
                        onFirst, Line.CreateBound(onFirst.GetEndPoint(1), moved.GetEndPoint(1)), moved.CreateReversed(),
                        Line.CreateBound(moved.GetEndPoint(0), onFirst.GetEndPoint(0)),
                    };
                    solid = BooleanOperationsUtils.ExecuteBooleanOperation(solid, loop.GetInflatedSolid(direction, depth), BooleanOperationsType.Union);
                }
            }
            var profiles = GetPosibleProfilesFromSolid(solid, first.P, first.PV, tolerance);
            if (profiles.Count != 1)
            {
                return null;
            }
            profiles[0].ContourLoop = profiles[0].ContourLoop.ConnectConnectedParallelCurves();
            return profiles[0];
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

        private static List<Curve> SplitAtEnds(List<Curve> curves, List<Curve> others, double tolerance)
        {
            var pieces = new List<Curve>(curves);
            foreach (XYZ point in others.SelectMany(c => c.GetEndPoints()))
            {
                pieces = pieces.SelectMany(c => (IEnumerable<Curve>)c.SplitCurve(point, tolerance, false) ?? new[] { c }).ToList();
            }
            return pieces;
        }
    }
}
