using Clipper2Lib;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry.Polygons
{
    /// <summary>Boolean operations in the shape of the General Polygon Clipper's.</summary>
    public enum GpcOperation
    {
        gpcDifference,
        gpcIntersection,
        gpcXOr,
        gpcUnion,
    }

    public class Vertex
    {
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>One closed contour: the first NofVertices entries of Vertex.</summary>
    public class VertexList
    {
        public int NofVertices { get; set; }
        public Vertex[] Vertex { get; set; } = new Vertex[0];
    }

    /// <summary>A plane region made of contours, some of them holes; clipping hands on to Clipper2.</summary>
    public class Polygon
    {
        /// <summary>Decimal places Clipper2 keeps.</summary>
        private const int Precision = 6;

        private readonly List<VertexList> _contours = new List<VertexList>();
        private readonly List<bool> _holes = new List<bool>();

        public bool IsValid { get; set; } = true;
        public int NofContours => _contours.Count;
        public VertexList[] Contour => _contours.ToArray();

        public void AddContour(VertexList contour, bool contourIsHole)
        {
            _contours.Add(contour);
            _holes.Add(contourIsHole);
        }

        /// <summary>
        /// This polygon combined with the other one; contours of the result that wind clockwise
        /// are holes.
        /// </summary>
        public Polygon Clip(GpcOperation operation, Polygon polygon)
        {
            var clipType = operation == GpcOperation.gpcIntersection ? ClipType.Intersection
                : operation == GpcOperation.gpcUnion ? ClipType.Union
                : operation == GpcOperation.gpcXOr ? ClipType.Xor : ClipType.Difference;
            var result = new Polygon();
            foreach (PathD path in Clipper.BooleanOp(clipType, Paths(), polygon.Paths(), FillRule.NonZero, Precision))
            {
                var vertices = path.Select(p => new Vertex(p.x, p.y)).ToArray();
                result.AddContour(new VertexList { NofVertices = vertices.Length, Vertex = vertices }, !Clipper.IsPositive(path));
            }
            return result;
        }

        /// <summary>Outer contours wound counterclockwise and holes clockwise, so holes cut under NonZero filling.</summary>
        private PathsD Paths()
        {
            var paths = new PathsD();
            for (int i = 0; i < _contours.Count; i++)
            {
                var path = new PathD(_contours[i].Vertex.Take(_contours[i].NofVertices).Select(v => new PointD(v.X, v.Y)));
                paths.Add(Clipper.IsPositive(path) == _holes[i] ? Clipper.ReversePath(path) : path);
            }
            return paths;
        }
    }
}
