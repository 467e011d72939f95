using Autodesk.Revit.DB;

namespace NordeRix.Geometry.Extensions
{
    public static class LineExtensions
    {
        /// <summary>
        /// The line moved across its direction so that it passes through the point; its ends keep
        /// their places along the direction.
        /// </summary>
        public static Line MoveTo(this Line line, XYZ point)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ offset = point - start;
            offset -= line.Direction * offset.DotProduct(line.Direction);
            return Line.CreateBound(start + offset, line.GetEndPoint(1) + offset);
        }
    }
}
