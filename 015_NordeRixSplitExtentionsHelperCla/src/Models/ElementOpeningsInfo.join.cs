using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Geometry;

namespace NordeRix.SplitExtentions.Models
{
    public partial class ElementOpeningsInfo
    {
        /// <summary>The loop turned to start with its first curve that does not run along the horizontal direction.</summary>
        public static List<Curve> GetSequenceStartingWithNotHorizontalLine(List<Curve> loop, XYZ horizontal)
        {
            int first = loop.FindIndex(c => System.Math.Abs(System.Math.Abs(c.GetVectorOfCurve().DotProduct(horizontal.Normalize())) - 1) > PointUtils.Tolerance);
            return first <= 0 ? loop : loop.Skip(first).Concat(loop.Take(first)).ToList();
        }
    }

    public static class ElementOpeningsInfoExtensions
    {
        public static List<Curve> GetSequenceStartingWithNotHorizontalLine(this List<Curve> loop, XYZ horizontal) =>
            ElementOpeningsInfo.GetSequenceStartingWithNotHorizontalLine(loop, horizontal);
    }
}
