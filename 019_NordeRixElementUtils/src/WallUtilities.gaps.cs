using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static partial class WallUtilities
    {
        /// <summary>The wall made shorter at the end (0 start, 1 end) by the length along its location curve; a negative length makes it longer.</summary>
        public static void MakeWallShorter(this Wall wall, int end, double length)
        {
            var location = (LocationCurve)wall.Location;
            Curve curve = location.Curve;
            double scale = (curve.GetEndParameter(1) - curve.GetEndParameter(0)) / curve.Length;
            Curve shortened = curve.Clone();
            shortened.MakeBound(curve.GetEndParameter(0) + (end == 0 ? length * scale : 0), curve.GetEndParameter(1) - (end == 1 ? length * scale : 0));
            location.Curve = shortened;
        }

        public static void MakeWallLonger(this Wall wall, int end, double length) => wall.MakeWallShorter(end, -length);
    }
}
