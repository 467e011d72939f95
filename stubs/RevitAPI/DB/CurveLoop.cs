// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Bound curves joined end to start; closed when the last ends where the first starts.</summary>
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (Curve curve in curves)
            {
                loop.Append(curve);
            }
            return loop;
        }

        public static CurveLoop CreateViaCopy(CurveLoop original) => Create(original.ToList());

        public static CurveLoop CreateViaTransform(CurveLoop loop, Transform transform) =>
            Create(loop.Select(c => c.CreateTransformed(transform)).ToList());

        /// <summary>Throws when the curve is unbound or does not start where the loop ends.</summary>
        public void Append(Curve curve)
        {
            if (!curve.IsBound)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The curve is unbound.");
            }
            if (_curves.Count > 0 && !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), Application.VertexToleranceValue))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The curve is not contiguous with the loop.");
            }
            _curves.Add(curve.Clone());
        }

        public bool IsOpen() =>
            _curves.Count == 0 || !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(_curves[0].GetEndPoint(0), Application.VertexToleranceValue);

        public void Flip()
        {
            var reversed = _curves.Select(c => c.CreateReversed()).Reverse().ToList();
            _curves.Clear();
            _curves.AddRange(reversed);
        }

        public void Transform(Transform transform)
        {
            var moved = _curves.Select(c => c.CreateTransformed(transform)).ToList();
            _curves.Clear();
            _curves.AddRange(moved);
        }

        public Plane GetPlane() =>
            FindPlane() ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve loop is not planar.");

        public bool IsCounterclockwise(XYZ normal) => AreaVector().DotProduct(normal) > 0;

        /// <summary>The points of the tessellated loop, each once.</summary>
        internal List<XYZ> Polygon() => _curves.SelectMany(c => c.Tessellate().Skip(1)).ToList();

        /// <summary>Twice the signed area times the unit normal (Newell's method).</summary>
        internal XYZ AreaVector()
        {
            List<XYZ> points = Polygon();
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < points.Count; i++)
            {
                sum += points[i].CrossProduct(points[(i + 1) % points.Count]);
            }
            return sum;
        }

        private Plane FindPlane()
        {
            List<XYZ> points = Polygon();
            XYZ normal = AreaVector();
            if (points.Count < 3 || normal.GetLength() < 1e-9)
            {
                // A single line or arc: the plane of an arc, or none for collinear points.
                Arc arc = _curves.OfType<Arc>().FirstOrDefault();
                return arc != null ? Plane.CreateByNormalAndOrigin(arc.Normal, arc.Center) : null;
            }
            Plane plane = Plane.CreateByNormalAndOrigin(normal, points[0]);
            return points.All(p => System.Math.Abs((p - plane.Origin).DotProduct(plane.Normal)) < Application.VertexToleranceValue) ? plane : null;
        }

        public IEnumerator<Curve> GetEnumerator() => _curves.Select(c => c.Clone()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
