// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;

namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
    }

    /// <summary>
    /// A parametric curve: a point for each raw parameter, bounded between two parameters or
    /// unbound.
    /// </summary>
    public abstract class Curve : GeometryObject
    {
        protected double StartParameter;
        protected double EndParameter;

        public bool IsBound { get; protected set; } = true;
        public virtual bool IsCyclic => false;

        /// <summary>The point at a raw parameter.</summary>
        protected abstract XYZ PointAt(double parameter);

        /// <summary>The raw parameter of the point on the (unbound) curve nearest to the given point.</summary>
        protected abstract double ParameterOf(XYZ point);

        protected abstract Curve Copy();

        public double Length => IsBound ? BoundLength : double.PositiveInfinity;
        public double ApproximateLength => Length;
        protected abstract double BoundLength { get; }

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

        public XYZ Evaluate(double parameter, bool normalized) =>
            PointAt(normalized ? StartParameter + parameter * (EndParameter - StartParameter) : parameter);

        public double ComputeRawParameter(double normalizedParameter) =>
            StartParameter + normalizedParameter * (EndParameter - StartParameter);

        public double ComputeNormalizedParameter(double rawParameter) =>
            (rawParameter - StartParameter) / (EndParameter - StartParameter);

        public bool IsInside(double parameter) =>
            !IsBound || (parameter >= StartParameter - 1e-9 && parameter <= EndParameter + 1e-9);

        public IntersectionResult Project(XYZ point)
        {
            double parameter = ParameterOf(point);
            if (IsBound)
            {
                parameter = Math.Max(StartParameter, Math.Min(EndParameter, parameter));
            }
            XYZ projected = PointAt(parameter);
            return new IntersectionResult(projected, parameter, projected.DistanceTo(point));
        }

        public double Distance(XYZ point) => Project(point).Distance;

        public Curve Clone() => Copy();

        public void MakeBound(double startParameter, double endParameter)
        {
            StartParameter = startParameter;
            EndParameter = endParameter;
            IsBound = true;
        }

        public void MakeUnbound()
        {
            IsBound = false;
        }
    }

    public class IntersectionResult
    {
        public IntersectionResult()
        {
        }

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
}
