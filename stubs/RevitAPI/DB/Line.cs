// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
namespace Autodesk.Revit.DB
{
    /// <summary>A line through Origin along the unit Direction; the raw parameter is the distance from Origin.</summary>
    public class Line : Curve
    {
        private Line(XYZ origin, XYZ direction)
        {
            Origin = origin;
            Direction = direction.Normalize();
        }

        public XYZ Origin { get; }
        public XYZ Direction { get; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < Application.ShortCurveToleranceValue)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            }
            return Between(endpoint1, endpoint2);
        }

        /// <summary>A bound line without the short-curve check, for the edges of computed solids.</summary>
        internal static Line Between(XYZ endpoint1, XYZ endpoint2)
        {
            var line = new Line(endpoint1, endpoint2 - endpoint1);
            line.MakeBound(0, endpoint1.DistanceTo(endpoint2));
            return line;
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            var line = new Line(origin, direction);
            line.MakeUnbound();
            return line;
        }

        protected override XYZ PointAt(double parameter) => Origin + Direction * parameter;
        protected override XYZ DerivativeAt(double parameter, int order) => order == 1 ? Direction : XYZ.Zero;
        protected override double ParameterOf(XYZ point) => (point - Origin).DotProduct(Direction);
        protected override double BoundLength => EndParameter - StartParameter;

        protected override Curve Copy() => WithBounds(new Line(Origin, Direction));

        protected override Curve Reversed() => Between(GetEndPoint(1), GetEndPoint(0));

        protected override Curve Transformed(Transform transform) =>
            WithBounds(new Line(transform.OfPoint(Origin), transform.OfVector(Direction)));

        private Line WithBounds(Line line)
        {
            if (IsBound)
            {
                line.MakeBound(StartParameter, EndParameter);
            }
            else
            {
                line.MakeUnbound();
            }
            return line;
        }
    }
}
