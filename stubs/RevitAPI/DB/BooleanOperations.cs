// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
// Boolean operations hand the profiles of two prisms on to Clipper2 in the first prism's plane.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Autodesk.Revit.DB
{
    public enum BooleanOperationsType
    {
        Union = 0,
        Difference = 1,
    }

    public static class BooleanOperationsUtils
    {
        private const int Precision = 8;
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Works on prisms swept along one direction (either sense), and on a prism crossed at right
        /// angles by one whose section is the same all along the first. Throws
        /// InvalidOperationException, as Revit does when it fails, when the result is not such a prism.
        /// </summary>
        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType)
        {
            if (solid0.Regions.Count == 0 || solid1.Regions.Count == 0)
            {
                bool keepFirst = booleanType == BooleanOperationsType.Difference || solid1.Regions.Count == 0;
                return Copy(keepFirst ? solid0 : solid1);
            }
            Plane frame = solid0.Frame;
            XYZ d = frame.Normal;
            PathsD subject = Flat.Paths(solid0);
            double a1 = solid0.Depth, b0, b1;
            PathsD clip;
            double dot = solid1.Frame.Normal.DotProduct(d);
            if (Math.Abs(dot) > 1 - 1e-9)
            {
                clip = new PathsD(solid1.Regions.SelectMany(r => r).Select(l => Flat.Path(frame, l)));
                double t = (solid1.Frame.Origin - frame.Origin).DotProduct(d);
                b0 = Math.Min(t, t + dot * solid1.Depth);
                b1 = Math.Max(t, t + dot * solid1.Depth);
            }
            else if (Math.Abs(dot) < 1e-9)
            {
                var heights = solid1.Regions.SelectMany(r => r).SelectMany(l => l.Polygon()).Select(p => (p - frame.Origin).DotProduct(d)).ToList();
                b0 = heights.Min();
                b1 = heights.Max();
                clip = Section(solid1, frame, booleanType == BooleanOperationsType.Union ? null : subject, a1);
            }
            else
            {
                throw Failed();
            }
            double overlap = Clipper.Area(Clipper.Intersect(subject, clip, FillRule.NonZero, Precision));
            switch (booleanType)
            {
                case BooleanOperationsType.Difference:
                    if (b1 <= Tolerance || b0 >= a1 - Tolerance || Math.Abs(overlap) < Tolerance * Tolerance)
                    {
                        return Copy(solid0);
                    }
                    if (b0 <= Tolerance && b1 >= a1 - Tolerance)
                    {
                        return Result(ClipType.Difference, subject, clip, frame, a1);
                    }
                    throw Failed();
                default:
                    if (Math.Abs(b0) <= Tolerance && Math.Abs(b1 - a1) <= Tolerance)
                    {
                        return Result(ClipType.Union, subject, clip, frame, a1);
                    }
                    if (b0 <= Tolerance && b1 >= a1 - Tolerance && Math.Abs(Clipper.Area(Clipper.Difference(subject, clip, FillRule.NonZero, Precision))) < Tolerance * Tolerance)
                    {
                        return Copy(solid1);
                    }
                    if (b0 >= -Tolerance && b1 <= a1 + Tolerance && Math.Abs(Clipper.Area(Clipper.Difference(clip, subject, FillRule.NonZero, Precision))) < Tolerance * Tolerance)
                    {
                        return Copy(solid0);
                    }
                    throw Failed();
            }
        }

        private static Exception Failed() =>
            new Autodesk.Revit.Exceptions.InvalidOperationException("Failed to perform the Boolean operation for the two solids.");

        private static Solid Copy(Solid solid) => solid.CreateTransformed(Transform.Identity);

        /// <summary>
        /// The section of a prism crossed at right angles, in the plane of the first prism, or a
        /// failure when it changes along the first prism's depth (within the given profile, if any).
        /// </summary>
        private static PathsD Section(Solid solid, Plane frame, PathsD within, double depth)
        {
            Plane own = solid.Frame;
            double alpha = frame.Normal.DotProduct(own.XVec), beta = frame.Normal.DotProduct(own.YVec);
            double offset = (own.Origin - frame.Origin).DotProduct(frame.Normal);
            PathsD paths = Flat.Paths(solid);
            var heights = new List<double> { 0.5 * Tolerance, depth - 0.5 * Tolerance };
            foreach (PointD p in paths.SelectMany(p => p))
            {
                double t = alpha * p.x + beta * p.y + offset;
                heights.AddRange(new[] { t - 0.5 * Tolerance, t + 0.5 * Tolerance }.Where(h => h > 0 && h < depth));
            }
            PathsD first = null;
            foreach (double t in heights)
            {
                // The section line alpha x + beta y = t - offset, walked along (-beta, alpha).
                var along = new List<double>();
                foreach (PathD path in paths)
                {
                    for (int i = 0; i < path.Count; i++)
                    {
                        PointD p = path[i], q = path[(i + 1) % path.Count];
                        double fp = alpha * p.x + beta * p.y + offset - t, fq = alpha * q.x + beta * q.y + offset - t;
                        if ((fp <= 0) != (fq <= 0))
                        {
                            double k = fp / (fp - fq);
                            along.Add(-beta * (p.x + k * (q.x - p.x)) + alpha * (p.y + k * (q.y - p.y)));
                        }
                    }
                }
                along.Sort();
                var section = new PathsD();
                for (int i = 0; i + 1 < along.Count; i += 2)
                {
                    XYZ Corner(double s, double h) =>
                        own.Origin + own.XVec * (alpha * (t - offset) - beta * s) + own.YVec * (beta * (t - offset) + alpha * s) + own.Normal * h;
                    section.Add(new PathD(new[] { Corner(along[i], 0), Corner(along[i + 1], 0), Corner(along[i + 1], solid.Depth), Corner(along[i], solid.Depth) }
                        .Select(c => Flat.To2D(frame, c))));
                }
                section = within == null ? Clipper.Union(section, FillRule.NonZero) : Clipper.Intersect(section, within, FillRule.NonZero, Precision);
                if (first == null)
                {
                    first = section;
                }
                else if (Math.Abs(Clipper.Area(Clipper.Xor(first, section, FillRule.NonZero, Precision))) > Tolerance * Tolerance)
                {
                    throw Failed();
                }
            }
            return first;
        }

        /// <summary>The prism of the clipped profile in the frame's plane, as deep as given.</summary>
        private static Solid Result(ClipType clipType, PathsD subject, PathsD clip, Plane frame, double depth)
        {
            var tree = new PolyTreeD();
            Clipper.BooleanOp(clipType, subject, clip, tree, FillRule.NonZero, Precision);
            var inputs = subject.Concat(clip).ToList();
            var regions = new List<List<CurveLoop>>();
            void AddOuter(PolyPathD outer)
            {
                var region = new List<CurveLoop> { ToLoop(outer.Polygon, frame, inputs, true) };
                for (int i = 0; i < outer.Count; i++)
                {
                    region.Add(ToLoop(outer[i].Polygon, frame, inputs, false));
                    for (int j = 0; j < outer[i].Count; j++)
                    {
                        AddOuter(outer[i][j]);
                    }
                }
                regions.Add(region);
            }
            for (int i = 0; i < tree.Count; i++)
            {
                AddOuter(tree[i]);
            }
            return new Solid(frame, depth, regions, null);
        }

        /// <summary>
        /// Lines through the points of a clipped path, each point moved back onto the input vertex or
        /// edge it was rounded from, so that directions and normals stay exact. Points that then lie
        /// closer than the tolerance to the next one, and the tips of spikes of no area, are dropped.
        /// </summary>
        private static CurveLoop ToLoop(PathD path, Plane frame, List<PathD> inputs, bool outer)
        {
            var points = path.Select(p => Snap(p, inputs)).ToList();
            for (bool dropped = true; dropped && points.Count > 2;)
            {
                dropped = false;
                for (int i = 0; i < points.Count && points.Count > 2; i++)
                {
                    PointD a = points[(i + points.Count - 1) % points.Count], b = points[i], c = points[(i + 1) % points.Count];
                    double abx = b.x - a.x, aby = b.y - a.y, bcx = c.x - b.x, bcy = c.y - b.y;
                    bool spike = Math.Abs(abx * bcy - aby * bcx) < Tolerance * Math.Sqrt(abx * abx + aby * aby) && abx * bcx + aby * bcy < 0;
                    if (spike || Math.Sqrt(bcx * bcx + bcy * bcy) < Tolerance)
                    {
                        points.RemoveAt(i--);
                        dropped = true;
                    }
                }
            }
            if (Clipper.IsPositive(new PathD(points)) != outer)
            {
                points.Reverse();
            }
            var loop = new CurveLoop();
            for (int i = 0; i < points.Count; i++)
            {
                loop.Append(Line.Between(Flat.To3D(frame, points[i], 0), Flat.To3D(frame, points[(i + 1) % points.Count], 0)));
            }
            return loop;
        }

        private static PointD Snap(PointD point, List<PathD> inputs)
        {
            PointD best = point;
            double bestDistance = Tolerance;
            foreach (PathD path in inputs)
            {
                for (int i = 0; i < path.Count; i++)
                {
                    PointD a = path[i], b = path[(i + 1) % path.Count];
                    double dx = b.x - a.x, dy = b.y - a.y, length2 = dx * dx + dy * dy;
                    double k = length2 < 1e-24 ? 0 : Math.Max(0, Math.Min(1, ((point.x - a.x) * dx + (point.y - a.y) * dy) / length2));
                    var onEdge = new PointD(a.x + k * dx, a.y + k * dy);
                    double vertex = Math.Sqrt((point.x - a.x) * (point.x - a.x) + (point.y - a.y) * (point.y - a.y));
                    double edge = Math.Sqrt((point.x - onEdge.x) * (point.x - onEdge.x) + (point.y - onEdge.y) * (point.y - onEdge.y));
                    if (vertex < Tolerance)
                    {
                        return a;
                    }
                    if (edge < bestDistance)
                    {
                        best = onEdge;
                        bestDistance = edge;
                    }
                }
            }
            return best;
        }

        /// <summary>True when the interiors of two prisms share some volume (touching is not enough).</summary>
        internal static bool Intersects(Solid solid0, Solid solid1) =>
            solid0.Regions.Count > 0 && solid1.Regions.Count > 0 && (EdgesEnter(solid0, solid1) || EdgesEnter(solid1, solid0));

        /// <summary>Whether an edge of one prism passes through the other shrunk by the tolerance.</summary>
        private static bool EdgesEnter(Solid edges, Solid solid)
        {
            PathsD shrunk = Clipper.InflatePaths(Flat.Paths(solid), -Tolerance, JoinType.Miter, EndType.Polygon, 2, Precision, 0);
            Plane frame = solid.Frame;
            foreach (PathD path in Flat.Paths(edges))
            {
                for (int i = 0; i < path.Count; i++)
                {
                    XYZ p = Flat.To3D(edges.Frame, path[i], 0), q = Flat.To3D(edges.Frame, path[(i + 1) % path.Count], 0);
                    XYZ up = edges.Frame.Normal * edges.Depth;
                    if (SegmentEnters(p, q, frame, solid.Depth, shrunk) || SegmentEnters(p + up, q + up, frame, solid.Depth, shrunk) || SegmentEnters(p, p + up, frame, solid.Depth, shrunk))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool SegmentEnters(XYZ p, XYZ q, Plane frame, double depth, PathsD shrunk)
        {
            double tp = (p - frame.Origin).DotProduct(frame.Normal), tq = (q - frame.Origin).DotProduct(frame.Normal);
            double lo = Tolerance, hi = depth - Tolerance, k0 = 0, k1 = 1;
            if (Math.Abs(tq - tp) < 1e-12)
            {
                if (tp < lo || tp > hi)
                {
                    return false;
                }
            }
            else
            {
                double ka = (lo - tp) / (tq - tp), kb = (hi - tp) / (tq - tp);
                k0 = Math.Max(0, Math.Min(ka, kb));
                k1 = Math.Min(1, Math.Max(ka, kb));
                if (k0 > k1)
                {
                    return false;
                }
            }
            PointD a = Flat.To2D(frame, p + (q - p) * k0), b = Flat.To2D(frame, p + (q - p) * k1);
            if (Flat.Inside(shrunk, a) || Flat.Inside(shrunk, b))
            {
                return true;
            }
            foreach (PathD path in shrunk)
            {
                for (int i = 0; i < path.Count; i++)
                {
                    PointD c = path[i], e = path[(i + 1) % path.Count];
                    double Side(PointD o, PointD u, PointD v) => (u.x - o.x) * (v.y - o.y) - (u.y - o.y) * (v.x - o.x);
                    if (Side(a, b, c) * Side(a, b, e) < 0 && Side(c, e, a) * Side(c, e, b) < 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>Plane coordinates for the prisms: points of a frame's plane as (x, y).</summary>
    internal static class Flat
    {
        internal static PointD To2D(Plane frame, XYZ point)
        {
            XYZ v = point - frame.Origin;
            return new PointD(v.DotProduct(frame.XVec), v.DotProduct(frame.YVec));
        }

        internal static XYZ To3D(Plane frame, PointD point, double height) =>
            frame.Origin + frame.XVec * point.x + frame.YVec * point.y + frame.Normal * height;

        internal static PathD Path(Plane frame, CurveLoop loop) => new PathD(loop.Polygon().Select(p => To2D(frame, p)));

        internal static PathsD Paths(Solid solid) => new PathsD(solid.Regions.SelectMany(r => r).Select(l => Path(solid.Frame, l)));

        internal static bool Inside(PathD path, PointD point)
        {
            bool inside = false;
            for (int i = 0, j = path.Count - 1; i < path.Count; j = i++)
            {
                if ((path[i].y > point.y) != (path[j].y > point.y)
                    && point.x < (path[j].x - path[i].x) * (point.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        internal static bool Inside(PathsD paths, PointD point) => paths.Count(p => Inside(p, point)) % 2 == 1;

        /// <summary>The exact signed area of a loop in the frame's plane (arcs included).</summary>
        internal static double SignedArea(Plane frame, CurveLoop loop)
        {
            double area = 0;
            foreach (Curve curve in loop)
            {
                PointD a = To2D(frame, curve.GetEndPoint(0)), b = To2D(frame, curve.GetEndPoint(1));
                if (curve is Arc arc)
                {
                    PointD c = To2D(frame, arc.Center);
                    double r = arc.Radius, start = Math.Atan2(a.y - c.y, a.x - c.x);
                    double sweep = (arc.GetEndParameter(1) - arc.GetEndParameter(0)) * Math.Sign(arc.Normal.DotProduct(frame.Normal));
                    area += (r * r * sweep + r * c.x * (Math.Sin(start + sweep) - Math.Sin(start)) - r * c.y * (Math.Cos(start + sweep) - Math.Cos(start))) / 2;
                }
                else
                {
                    area += (a.x * b.y - b.x * a.y) / 2;
                }
            }
            return area;
        }
    }
}
