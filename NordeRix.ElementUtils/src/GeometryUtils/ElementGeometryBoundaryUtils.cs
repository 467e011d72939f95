using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.GeometryUtils
{
    public static class ElementGeometryBoundaryUtils
    {
        /// <summary>
        /// The corners of the element's bounding box that lie farthest back and farthest forward
        /// along the direction; the flag takes the direction reversed.
        /// </summary>
        public static void GetMostDistantPointsOfElement(Element element, XYZ direction, out XYZ first, out XYZ second, bool reversed, View view)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(view);
            XYZ along = reversed ? direction.Negate() : direction;
            var corners = new[] { box.Min.X, box.Max.X }.SelectMany(x => new[] { box.Min.Y, box.Max.Y }
                .SelectMany(y => new[] { box.Min.Z, box.Max.Z }.Select(z => new XYZ(x, y, z)))).OrderBy(p => p.DotProduct(along)).ToList();
            first = corners.First();
            second = corners.Last();
        }
    }
}
