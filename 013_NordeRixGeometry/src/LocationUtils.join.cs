using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class LocationUtils
    {
        public static LocationCurve GetLocationCurve(this Element element) => element?.Location as LocationCurve;
    }
}
