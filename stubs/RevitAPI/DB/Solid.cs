// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Every solid of the stand-in is a right prism: planar regions (an outer loop counter-clockwise
    /// about Frame.Normal and its holes clockwise) in the plane of Frame, swept along Frame.Normal
    /// by Depth. Walls, extrusions and the results of boolean operations are such prisms.
    /// </summary>
    public class Solid : GeometryObject
    {
        private FaceArray _faces;
        private EdgeArray _edges;

        internal Solid(Plane frame, double depth, List<List<CurveLoop>> regions, Element owner)
        {
            Frame = frame;
            Depth = depth;
            Regions = regions;
            Owner = owner;
        }

        internal Plane Frame { get; }
        internal double Depth { get; }
        internal List<List<CurveLoop>> Regions { get; }
        internal Element Owner { get; }

        public FaceArray Faces => _faces ?? (_faces = BuildFaces());

        public EdgeArray Edges
        {
            get
            {
                if (_edges == null)
                {
                    _edges = new EdgeArray();
                    XYZ top = Frame.Normal * Depth;
                    foreach (Curve curve in Regions.SelectMany(r => r).SelectMany(l => l))
                    {
                        _edges.Append(new Edge(curve));
                        _edges.Append(new Edge(curve.CreateTransformed(Transform.CreateTranslation(top))));
                        _edges.Append(new Edge(Line.Between(curve.GetEndPoint(0), curve.GetEndPoint(0) + top)));
                    }
                }
                return _edges;
            }
        }

        public double Volume => Regions.Sum(r => r.Sum(l => Flat.SignedArea(Frame, l))) * Depth;

        public XYZ ComputeCentroid()
        {
            double area = 0, u = 0, v = 0;
            foreach (PathD path in Flat.Paths(this))
            {
                for (int i = 0; i < path.Count; i++)
                {
                    PointD a = path[i], b = path[(i + 1) % path.Count];
                    double cross = a.x * b.y - b.x * a.y;
                    area += cross / 2;
                    u += (a.x + b.x) * cross / 6;
                    v += (a.y + b.y) * cross / 6;
                }
            }
            if (Math.Abs(area) < 1e-12)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The solid is empty.");
            }
            return Flat.To3D(Frame, new PointD(u / area, v / area), Depth / 2);
        }

        public BoundingBoxXYZ GetBoundingBox()
        {
            var points = Regions.SelectMany(r => r).SelectMany(l => l.Polygon()).ToList();
            points.AddRange(points.Select(p => p + Frame.Normal * Depth).ToList());
            if (points.Count == 0)
            {
                return null;
            }
            var outline = new Outline(points[0], points[0]);
            points.ForEach(outline.AddPoint);
            return new BoundingBoxXYZ(outline.MinimumPoint, outline.MaximumPoint);
        }

        /// <summary>Orients the loops of one plane, groups holes with their outer loops and sweeps them.</summary>
        internal static Solid Create(IList<CurveLoop> loops, XYZ direction, double depth, Element owner)
        {
            if (loops.Count == 0 || loops.Any(l => l.IsOpen()) || depth <= 0 || direction.IsZeroLength())
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The profile loops must be closed and the extrusion distance positive.");
            }
            Plane plane = loops[0].GetPlane();
            if (loops.Any(l => l.Polygon().Any(p => Math.Abs((p - plane.Origin).DotProduct(plane.Normal)) > Application.VertexToleranceValue))
                || Math.Abs(Math.Abs(plane.Normal.DotProduct(direction.Normalize())) - 1) > 1e-9)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The loops must lie in one plane normal to the extrusion direction.");
            }
            Plane frame = Plane.CreateByNormalAndOrigin(direction, plane.Origin);
            var paths = loops.Select(l => Flat.Path(frame, l)).ToList();
            var nesting = paths.Select((p, i) => paths.Where((q, j) => j != i && Flat.Inside(q, p[0])).Count()).ToList();
            var oriented = loops.Select((l, i) =>
            {
                CurveLoop copy = CurveLoop.CreateViaCopy(l);
                if (copy.IsCounterclockwise(frame.Normal) != (nesting[i] % 2 == 0))
                {
                    copy.Flip();
                }
                return copy;
            }).ToList();
            var regions = new List<List<CurveLoop>>();
            for (int i = 0; i < loops.Count; i++)
            {
                if (nesting[i] % 2 == 0)
                {
                    int outer = i;
                    var region = new List<CurveLoop> { oriented[i] };
                    region.AddRange(oriented.Where((l, j) => nesting[j] == nesting[outer] + 1 && Flat.Inside(paths[outer], paths[j][0])));
                    regions.Add(region);
                }
            }
            return new Solid(frame, depth, regions, owner);
        }

        internal Solid CreateTransformed(Transform transform)
        {
            var loops = Regions.SelectMany(r => r).Select(l => CurveLoop.CreateViaTransform(l, transform)).ToList();
            return loops.Count == 0 ? this : Create(loops, transform.OfVector(Frame.Normal), Depth, null);
        }

        private FaceArray BuildFaces()
        {
            var faces = new FaceArray();
            XYZ d = Frame.Normal;
            var up = Transform.CreateTranslation(d * Depth);
            foreach (List<CurveLoop> region in Regions)
            {
                var bottom = region.Select(l =>
                {
                    CurveLoop flipped = CurveLoop.CreateViaCopy(l);
                    flipped.Flip();
                    return flipped;
                }).ToList();
                faces.Append(new PlanarFace(bottom, Frame.Origin, Frame.XVec, Frame.YVec.Negate()));
                faces.Append(new PlanarFace(region.Select(l => CurveLoop.CreateViaTransform(l, up)).ToList(), Frame.Origin + d * Depth, Frame.XVec, Frame.YVec));
                foreach (Curve curve in region.SelectMany(l => l))
                {
                    XYZ start = curve.GetEndPoint(0), end = curve.GetEndPoint(1);
                    var loop = CurveLoop.Create(new List<Curve>
                    {
                        curve, Line.Between(end, end + d * Depth), curve.CreateTransformed(up).CreateReversed(), Line.Between(start + d * Depth, start),
                    });
                    faces.Append(curve is Arc arc
                        ? (Face)new CylindricalFace(loop, arc, d, Depth)
                        : new PlanarFace(new List<CurveLoop> { loop }, start, (end - start).Normalize(), d));
                }
            }
            for (int i = 0; i < faces.Size; i++)
            {
                faces[i].Reference = Owner == null ? null : new Reference(Owner, i, null);
            }
            return faces;
        }
    }

    public abstract class Face : GeometryObject
    {
        private readonly List<CurveLoop> _loops;

        internal Face(List<CurveLoop> loops)
        {
            _loops = loops;
            EdgeLoops = new EdgeArrayArray();
            foreach (CurveLoop loop in loops)
            {
                var edges = new EdgeArray();
                foreach (Curve curve in loop)
                {
                    edges.Append(new Edge(curve));
                }
                EdgeLoops.Append(edges);
            }
        }

        public EdgeArrayArray EdgeLoops { get; }
        public Reference Reference { get; internal set; }
        public abstract double Area { get; }

        public IList<CurveLoop> GetEdgesAsCurveLoops() => _loops.Select(CurveLoop.CreateViaCopy).ToList();

        public abstract XYZ Evaluate(UV params_);
        public abstract bool IsInside(UV point);

        /// <summary>The nearest point of the face's surface, or null when that point lies outside the face.</summary>
        public abstract IntersectionResult Project(XYZ point);
    }

    public class PlanarFace : Face
    {
        internal PlanarFace(List<CurveLoop> loops, XYZ origin, XYZ xVector, XYZ yVector) : base(loops)
        {
            Origin = origin;
            XVector = xVector;
            YVector = yVector;
            FaceNormal = xVector.CrossProduct(yVector).Normalize();
            Plane = Plane.CreateByOriginAndBasis(origin, xVector, yVector);
            Paths = new PathsD(loops.Select(l => Flat.Path(Plane, l)));
        }

        public XYZ Origin { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }
        public XYZ FaceNormal { get; }
        private Plane Plane { get; }
        private PathsD Paths { get; }

        public override double Area => Math.Abs(GetEdgesAsCurveLoops().Sum(l => Flat.SignedArea(Plane, l)));

        public override XYZ Evaluate(UV params_) => Origin + XVector * params_.U + YVector * params_.V;
        public override bool IsInside(UV point) => Flat.Inside(Paths, new PointD(point.U, point.V));

        public override IntersectionResult Project(XYZ point)
        {
            Plane.Project(point, out UV uv, out double distance);
            return IsInside(uv) ? new IntersectionResult(Evaluate(uv), 0, distance) { UVPoint = uv } : null;
        }
    }

    /// <summary>The side of a prism swept from an arc: U is the arc's angle, V the height along Axis.</summary>
    public class CylindricalFace : Face
    {
        private readonly Arc _arc;
        private readonly double _height;
        private readonly double _outward;

        internal CylindricalFace(CurveLoop loop, Arc arc, XYZ axis, double height) : base(new List<CurveLoop> { loop })
        {
            _arc = arc;
            _height = height;
            _outward = arc.Normal.DotProduct(axis) > 0 ? 1 : -1;
            Axis = axis;
            Origin = arc.Center;
        }

        public XYZ Axis { get; }
        public XYZ Origin { get; }

        public override double Area => _arc.Length * _height;

        internal XYZ MiddleNormal => (_arc.Evaluate(0.5, true) - _arc.Center).Normalize() * _outward;

        public override XYZ Evaluate(UV params_) => _arc.Evaluate(params_.U, false) + Axis * params_.V;

        public override bool IsInside(UV point) => _arc.IsInside(point.U) && point.V >= -1e-9 && point.V <= _height + 1e-9;

        public override IntersectionResult Project(XYZ point)
        {
            double v = (point - Origin).DotProduct(Axis);
            IntersectionResult onArc = _arc.Project(point - Axis * v);
            var uv = new UV(onArc.Parameter, v);
            return IsInside(uv) ? new IntersectionResult(Evaluate(uv), 0, Evaluate(uv).DistanceTo(point)) { UVPoint = uv } : null;
        }
    }

    public class Edge : GeometryObject
    {
        private readonly Curve _curve;

        internal Edge(Curve curve)
        {
            _curve = curve;
        }

        public double ApproximateLength => _curve.Length;
        public Curve AsCurve() => _curve.Clone();
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
        public View View { get; set; }
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            _objects = objects.ToList();
        }

        public GeometryElement GetTransformed(Transform transform) =>
            new GeometryElement(_objects.Select(o => o is Solid s ? s.CreateTransformed(transform) : o is Curve c ? c.CreateTransformed(transform) : o));

        public BoundingBoxXYZ GetBoundingBox()
        {
            var points = _objects.OfType<Solid>().Select(s => s.GetBoundingBox()).Where(b => b != null).SelectMany(b => new[] { b.Min, b.Max })
                .Concat(_objects.OfType<Curve>().SelectMany(c => c.Tessellate())).ToList();
            if (points.Count == 0)
            {
                return null;
            }
            var outline = new Outline(points[0], points[0]);
            points.ForEach(outline.AddPoint);
            return new BoundingBoxXYZ(outline.MinimumPoint, outline.MaximumPoint);
        }

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement _symbolGeometry;

        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            _symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public Transform Transform { get; }
        public GeometryElement GetInstanceGeometry() => _symbolGeometry.GetTransformed(Transform);
    }

    public static class GeometryCreationUtilities
    {
        /// <summary>
        /// Sweeps closed loops of one plane along a direction normal to that plane; loops inside
        /// others become holes.
        /// </summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist) =>
            Solid.Create(profileLoops, extrusionDir, extrusionDist, null);
    }
}
