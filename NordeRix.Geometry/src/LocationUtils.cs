using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static class LocationUtils
    {
        /// <summary>The element's location curve itself, or null when it has none.</summary>
        public static Curve GetLocationCurveCurve(this Element element) => (element?.Location as LocationCurve)?.Curve;

        /// <summary>A copy of the location curve, safe to change without touching the element.</summary>
        public static Curve GetLocationCurveCurveAsCopy(this Element element) => element.GetLocationCurveCurve()?.Clone();

        public static Line GetLocationCurveLine(this Element element) => element.GetLocationCurveCurve() as Line;

        public static Line GetLocationCurveLineAsCopy(this Element element) => element.GetLocationCurveCurveAsCopy() as Line;

        public static LocationPoint GetLocationPoint(this Element element) => element?.Location as LocationPoint;

        /// <summary>Unit vector from the start to the end of the element's location curve.</summary>
        public static XYZ GetVectorOfElementLocationLine(Element element) => element.GetLocationCurveCurve().GetVectorOfCurve();

        public static LocationCurve GetLocationCurve(this Element element) => element?.Location as LocationCurve;
    }
}
