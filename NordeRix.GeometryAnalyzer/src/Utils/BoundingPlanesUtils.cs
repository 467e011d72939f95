using Autodesk.Revit.DB;
using NordeRix.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.Utils
{
    public static class BoundingPlanesUtils
    {
        /// <summary>
        /// For each direction of the vectors (Front along N, Back against it, Bottom against Top), the
        /// plane facing that way through the curves' furthest point in it.
        /// </summary>
        public static BoundingPlanes CreateBoundingPlanes(List<Curve> curves, PV pv)
        {
            var points = curves.SelectMany(c => c.Tessellate()).ToList();
            Plane Outmost(XYZ direction) =>
                Plane.CreateByNormalAndOrigin(direction, points.OrderByDescending(p => p.DotProduct(direction)).First());
            return new BoundingPlanes
            {
                Left = Outmost(pv.Left),
                Right = Outmost(pv.Right),
                Top = Outmost(pv.Top),
                Bottom = Outmost(pv.Top.Negate()),
                Front = Outmost(pv.N),
                Back = Outmost(pv.N.Negate()),
            };
        }
    }
}
