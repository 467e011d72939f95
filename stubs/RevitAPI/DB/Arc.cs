// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A circular arc: Center + Radius * (cos t * XDirection + sin t * YDirection), counter-clockwise
    /// about Normal; the raw parameter t is the angle in radians.
    /// </summary>
    public class Arc : Curve
    {
        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection)
        {
            Center = center;
            Radius = radius;
            XDirection = xDirection.Normalize();
            YDirection = yDirection.Normalize();
            Normal = XDirection.CrossProduct(YDirection).Normalize();
        }

        public XYZ Center { get; }
        public double Radius { get; }
        public XYZ Normal { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }
        public override bool IsCyclic => true;
        public override double Period => 2 * Math.PI;

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (radius <= Application.ShortCurveToleranceValue || endAngle <= startAngle || Math.Abs(xAxis.Normalize().DotProduct(yAxis.Normalize())) > 1e-9)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The arc's radius, angles or axes are invalid.");
            }
            var arc = new Arc(center, radius, xAxis, yAxis);
            arc.MakeBound(startAngle, endAngle);
            return arc;
        }

        /// <summary>The arc from end0 through pointOnArc to end1.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = pointOnArc - end0, b = end1 - end0;
            XYZ normal = a.CrossProduct(b);
            if (normal.GetLength() < 1e-9 || a.GetLength() < Application.ShortCurveToleranceValue || (end1 - pointOnArc).GetLength() < Application.ShortCurveToleranceValue)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The points are collinear or coincident.");
            }
            // Circumcentre of the triangle end0, pointOnArc, end1.
            XYZ center = end0 + (normal.CrossProduct(a) * b.DotProduct(b) + b.CrossProduct(normal) * a.DotProduct(a)) / (2 * normal.DotProduct(normal));
            double radius = center.DistanceTo(end0);
            XYZ x = (end0 - center).Normalize();
            XYZ y = normal.Normalize().CrossProduct(x);
            var arc = new Arc(center, radius, x, y);
            double end = arc.AngleOf(end1);
            arc.MakeBound(0, end < 1e-12 ? 2 * Math.PI : end);
            return arc;
        }

        /// <summary>The angle of a point about the centre, in [0, 2π).</summary>
        private double AngleOf(XYZ point)
        {
            XYZ v = point - Center;
            double angle = Math.Atan2(v.DotProduct(YDirection), v.DotProduct(XDirection));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        protected override XYZ PointAt(double parameter) =>
            Center + (XDirection * Math.Cos(parameter) + YDirection * Math.Sin(parameter)) * Radius;

        protected override XYZ DerivativeAt(double parameter, int order)
        {
            // The derivatives of (cos t, sin t) turn a quarter turn per order.
            double t = parameter + order * Math.PI / 2;
            return (XDirection * Math.Cos(t) + YDirection * Math.Sin(t)) * Radius;
        }

        protected override double ParameterOf(XYZ point)
        {
            double angle = AngleOf(point);
            while (angle < StartParameter - 1e-9)
            {
                angle += 2 * Math.PI;
            }
            while (angle >= StartParameter + 2 * Math.PI - 1e-9)
            {
                angle -= 2 * Math.PI;
            }
            return angle;
        }

        protected override double BoundLength => (EndParameter - StartParameter) * Radius;
        protected override double UnboundLength => 2 * Math.PI * Radius;

        protected override Curve Copy() => WithBounds(new Arc(Center, Radius, XDirection, YDirection), StartParameter, EndParameter);

        protected override Curve Reversed() =>
            WithBounds(new Arc(Center, Radius, XDirection, YDirection.Negate()), -EndParameter, -StartParameter);

        protected override Curve Transformed(Transform transform) =>
            WithBounds(new Arc(transform.OfPoint(Center), Radius * transform.BasisX.GetLength(), transform.OfVector(XDirection), transform.OfVector(YDirection)), StartParameter, EndParameter);

        private Arc WithBounds(Arc arc, double start, double end)
        {
            arc.StartParameter = start;
            arc.EndParameter = end;
            arc.IsBound = IsBound;
            return arc;
        }
    }
}
