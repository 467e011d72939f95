// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
    }

    public enum SetComparisonResult
    {
        Disjoint = 8,
        Overlap = 16,
        Subset = 32,
        Superset = 64,
        Equal = 128,
    }

    /// <summary>
    /// A parametric curve: a point for each raw parameter, bounded between two parameters or
    /// unbound.
    /// </summary>
    public abstract class Curve : GeometryObject
    {
        /// <summary>Distance under which two curve points count as one in intersections.</summary>
        internal const double Tolerance = 1e-6;

        protected double StartParameter;
        protected double EndParameter;

        public bool IsBound { get; protected set; } = true;
        public virtual bool IsCyclic => false;
        public virtual double Period => 0;
        public Reference Reference { get; internal set; }

        /// <summary>The point at a raw parameter.</summary>
        protected abstract XYZ PointAt(double parameter);

        /// <summary>The derivative of the given order (1..3) at a raw parameter.</summary>
        protected abstract XYZ DerivativeAt(double parameter, int order);

        /// <summary>The raw parameter of the point on the (unbound) curve nearest to the given point.</summary>
        protected abstract double ParameterOf(XYZ point);

        protected abstract Curve Copy();
        protected abstract Curve Reversed();
        protected abstract Curve Transformed(Transform transform);

        public double Length => IsBound ? BoundLength : IsCyclic ? UnboundLength : double.PositiveInfinity;
        public double ApproximateLength => Length;
        protected abstract double BoundLength { get; }
        protected virtual double UnboundLength => double.PositiveInfinity;

        public XYZ GetEndPoint(int index)
        {
            if (!IsBound)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve is unbound.");
            }
            if (index != 0 && index != 1)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(nameof(index));
            }
            return PointAt(index == 0 ? StartParameter : EndParameter);
        }

        public double GetEndParameter(int index) => index == 0 ? StartParameter : EndParameter;

        public XYZ Evaluate(double parameter, bool normalized) => PointAt(normalized ? ComputeRawParameter(parameter) : parameter);

        /// <summary>Origin is the point, BasisX, BasisY and BasisZ the first three derivatives.</summary>
        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double raw = normalized ? ComputeRawParameter(parameter) : parameter;
            double scale = normalized ? EndParameter - StartParameter : 1;
            var transform = Transform.Identity;
            transform.Origin = PointAt(raw);
            transform.BasisX = DerivativeAt(raw, 1) * scale;
            transform.BasisY = DerivativeAt(raw, 2) * (scale * scale);
            transform.BasisZ = DerivativeAt(raw, 3) * (scale * scale * scale);
            return transform;
        }

        public double ComputeRawParameter(double normalizedParameter) =>
            StartParameter + normalizedParameter * (EndParameter - StartParameter);

        public bool IsInside(double parameter) =>
            !IsBound || (parameter >= StartParameter - 1e-9 && parameter <= EndParameter + 1e-9);

        public IntersectionResult Project(XYZ point)
        {
            double parameter = ParameterOf(point);
            if (IsBound && !IsInside(parameter))
            {
                parameter = PointAt(StartParameter).DistanceTo(point) <= PointAt(EndParameter).DistanceTo(point) ? StartParameter : EndParameter;
            }
            XYZ projected = PointAt(parameter);
            return new IntersectionResult(projected, parameter, projected.DistanceTo(point));
        }

        public double Distance(XYZ point) => Project(point).Distance;

        public Curve Clone() => Copy();

        public Curve CreateReversed()
        {
            if (!IsBound)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve is unbound.");
            }
            return Reversed();
        }

        public Curve CreateTransformed(Transform transform) => Transformed(transform);

        /// <summary>Points along the curve: a line gives its ends, an arc a point every 5 degrees or less.</summary>
        public virtual IList<XYZ> Tessellate()
        {
            int segments = IsCyclic ? Math.Max(2, (int)Math.Ceiling((EndParameter - StartParameter) / (Math.PI / 36))) : 1;
            return Enumerable.Range(0, segments + 1).Select(i => PointAt(ComputeRawParameter((double)i / segments))).ToList();
        }

        public void MakeBound(double startParameter, double endParameter)
        {
            if (endParameter <= startParameter)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The end parameter must be greater than the start parameter.");
            }
            StartParameter = startParameter;
            EndParameter = endParameter;
            IsBound = true;
        }

        public void MakeUnbound()
        {
            IsBound = false;
            if (IsCyclic)
            {
                EndParameter = StartParameter + Period;
            }
        }

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);

        /// <summary>
        /// Equal, Subset or Superset for curves on one carrier (one line, or one circle), Overlap
        /// with the common points otherwise, Disjoint when nothing is shared.
        /// </summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            if (SharesCarrierWith(curve))
            {
                if (!IsBound || !curve.IsBound)
                {
                    return IsBound == curve.IsBound ? SetComparisonResult.Equal : IsBound ? SetComparisonResult.Subset : SetComparisonResult.Superset;
                }
                bool thisIn = Samples().All(p => curve.Distance(p) < Tolerance);
                bool otherIn = curve.Samples().All(p => Distance(p) < Tolerance);
                if (thisIn || otherIn)
                {
                    return thisIn && otherIn ? SetComparisonResult.Equal : thisIn ? SetComparisonResult.Subset : SetComparisonResult.Superset;
                }
                var shared = new[] { GetEndPoint(0), GetEndPoint(1) }.Where(p => curve.Distance(p) < Tolerance)
                    .Concat(new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) }.Where(p => Distance(p) < Tolerance)).ToList();
                return ToResult(shared, curve, out resultArray);
            }
            var points = CarrierIntersections(this, curve).Where(p => Distance(p) < Tolerance && curve.Distance(p) < Tolerance).ToList();
            return ToResult(points, curve, out resultArray);
        }

        private SetComparisonResult ToResult(List<XYZ> points, Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            var distinct = new List<XYZ>();
            foreach (XYZ point in points.Where(p => !distinct.Any(d => d.DistanceTo(p) < Tolerance)))
            {
                distinct.Add(point);
            }
            if (distinct.Count == 0)
            {
                return SetComparisonResult.Disjoint;
            }
            resultArray = new IntersectionResultArray();
            foreach (XYZ point in distinct)
            {
                IntersectionResult own = Project(point);
                resultArray.Append(new IntersectionResult(own.XYZPoint, own.Parameter, 0) { UVPoint = new UV(own.Parameter, curve.Project(point).Parameter) });
            }
            return SetComparisonResult.Overlap;
        }

        private IEnumerable<XYZ> Samples() => new[] { GetEndPoint(0), Evaluate(0.5, true), GetEndPoint(1) };

        private bool SharesCarrierWith(Curve other)
        {
            if (this is Line l1 && other is Line l2)
            {
                return l1.Direction.CrossProduct(l2.Direction).GetLength() < 1e-9 && Line.CreateUnbound(l1.Origin, l1.Direction).Distance(l2.Origin) < Tolerance;
            }
            if (this is Arc a1 && other is Arc a2)
            {
                return a1.Center.DistanceTo(a2.Center) < Tolerance && Math.Abs(a1.Radius - a2.Radius) < Tolerance
                    && a1.Normal.CrossProduct(a2.Normal).GetLength() < 1e-9;
            }
            return false;
        }

        /// <summary>Points common to the unbound carriers of two curves that do not share one.</summary>
        private static IEnumerable<XYZ> CarrierIntersections(Curve first, Curve second)
        {
            if (first is Line la && second is Line lb)
            {
                XYZ w = la.Origin - lb.Origin;
                double b = la.Direction.DotProduct(lb.Direction), d = la.Direction.DotProduct(w), e = lb.Direction.DotProduct(w);
                double denominator = 1 - b * b;
                if (denominator < 1e-12)
                {
                    return Enumerable.Empty<XYZ>();
                }
                double s = (b * e - d) / denominator;
                return new[] { la.Origin + la.Direction * s };
            }
            if (first is Arc && second is Line)
            {
                return CarrierIntersections(second, first);
            }
            if (first is Line line && second is Arc arc)
            {
                return LineCircle(line.Origin, line.Direction, arc);
            }
            var a = (Arc)first;
            var c = (Arc)second;
            XYZ direction = a.Normal.CrossProduct(c.Normal);
            if (direction.GetLength() > 1e-9)
            {
                // Circles in different planes meet on the line common to both planes.
                direction = direction.Normalize();
                XYZ across = c.Normal.CrossProduct(direction);
                double t = (a.Center - c.Center).DotProduct(a.Normal) / across.DotProduct(a.Normal);
                return LineCircle(c.Center + across * t, direction, a);
            }
            if (Math.Abs((c.Center - a.Center).DotProduct(a.Normal)) > Tolerance)
            {
                return Enumerable.Empty<XYZ>();
            }
            double distance = a.Center.DistanceTo(c.Center);
            if (distance < 1e-12 || distance > a.Radius + c.Radius + Tolerance || distance < Math.Abs(a.Radius - c.Radius) - Tolerance)
            {
                return Enumerable.Empty<XYZ>();
            }
            XYZ towards = (c.Center - a.Center) / distance;
            double along = (distance * distance + a.Radius * a.Radius - c.Radius * c.Radius) / (2 * distance);
            double half = Math.Sqrt(Math.Max(0, a.Radius * a.Radius - along * along));
            XYZ side = a.Normal.CrossProduct(towards);
            XYZ middle = a.Center + towards * along;
            return new[] { middle + side * half, middle - side * half };
        }

        private static IEnumerable<XYZ> LineCircle(XYZ origin, XYZ direction, Arc arc)
        {
            double across = direction.DotProduct(arc.Normal);
            if (Math.Abs(across) > 1e-9)
            {
                return new[] { origin + direction * ((arc.Center - origin).DotProduct(arc.Normal) / across) };
            }
            XYZ toOrigin = origin - arc.Center;
            double b = direction.DotProduct(toOrigin);
            double discriminant = b * b - (toOrigin.DotProduct(toOrigin) - arc.Radius * arc.Radius);
            if (discriminant < -Tolerance)
            {
                return Enumerable.Empty<XYZ>();
            }
            double root = Math.Sqrt(Math.Max(0, discriminant));
            return new[] { origin + direction * (-b + root), origin + direction * (-b - root) };
        }
    }

    public class IntersectionResult
    {
        public IntersectionResult(XYZ point, double parameter, double distance)
        {
            XYZPoint = point;
            Parameter = parameter;
            Distance = distance;
        }

        public XYZ XYZPoint { get; set; }
        public double Parameter { get; set; }
        public double Distance { get; set; }
        public UV UVPoint { get; set; }
    }

    public class IntersectionResultArray : ApiArray<IntersectionResult>
    {
    }
}
