using Autodesk.Revit.DB;
using NordeRix.Geometry;

namespace NordeRix.ElementUtils
{
    /// <summary>The ends of a location curve as the split code numbers them.</summary>
    public static class LocationCurveEnum
    {
        public const int Start = 0;
        public const int End = 1;
    }

    public static partial class ElementExtensions
    {
        public static XYZ GetLocationPointPoint(this Element element) => (element.Location as LocationPoint)?.Point;

        public static void SetLocationPoint(this Element element, XYZ point)
        {
            if (element.Location is LocationPoint location)
            {
                location.Point = point;
            }
        }

        /// <summary>Moves the element; with regenerate set, the document is brought up to date after.</summary>
        public static void MoveElement(this Element element, XYZ translation, bool regenerate = false)
        {
            ElementTransformUtils.MoveElement(element.Document, element.Id, translation);
            if (regenerate)
            {
                element.Document.Regenerate();
            }
        }

        public static BoundingBoxXYZ Expand3(this BoundingBoxXYZ box, double distance)
        {
            XYZ offset = new XYZ(distance, distance, distance);
            box.Min -= offset;
            box.Max += offset;
            return box;
        }

        public static Outline GetOutline(this BoundingBoxXYZ box) => new Outline(box.Min, box.Max);
    }

    public static class BeamUtils
    {
        /// <summary>True when the cutter may cut the host with a void: the host takes void cuts and the cutter is a family instance.</summary>
        public static bool CantCutVoids(this Element host, Element cutter) =>
            InstanceVoidCutUtils.CanBeCutWithVoid(host) && cutter is FamilyInstance;
    }

    public static partial class WallUtilities
    {
        public static XYZ GetWallEndPoint(this Wall wall, int end) => ((LocationCurve)wall.Location).Curve.GetEndPoint(end);

        /// <summary>The wall's location curve lengthened at the end (0 start, 1 end) by the length.</summary>
        public static void MakeWallLonger(this Wall wall, int end, double length)
        {
            var location = (LocationCurve)wall.Location;
            location.Curve = location.Curve.LengthenCurve(end == 0 ? length : 0, end == 1 ? length : 0);
        }

        public static void MakeWallShorter(this Wall wall, int end, double length)
        {
            MakeWallLonger(wall, end, -length);
        }
    }
}
