using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    public partial class BoundingPlanes
    {
        /// <summary>
        /// The plane facing the given way; when exact is false, the one facing nearest to it.
        /// Null when exact and none does.
        /// </summary>
        public Plane FindPlaneByNormal(XYZ normal, bool exact = true)
        {
            XYZ n = normal.Normalize();
            var planes = new[] { Left, Right, Top, Bottom, Front, Back }.Where(p => p != null);
            return exact ? planes.FirstOrDefault(p => p.Normal.AreEqual(n)) : planes.OrderByDescending(p => p.Normal.DotProduct(n)).FirstOrDefault();
        }
    }
}
