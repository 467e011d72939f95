using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry.CurveGeometry
{
    public static class ArcExtensions
    {
        /// <summary>Reach of the face above and below the arc, enough to span any wall.</summary>
        private const double Reach = 1000;

        /// <summary>
        /// The cylindrical face through the arc, square to the arc's plane and reaching Reach above
        /// and below it.
        /// </summary>
        public static CylindricalFace GetCylindricalFaceOnArc(this Arc arc)
        {
            Curve bottom = arc.CreateTransformed(Transform.CreateTranslation(arc.Normal * -Reach));
            var loop = CurveLoop.Create(new List<Curve> { bottom, Line.CreateBound(bottom.GetEndPoint(1), bottom.GetEndPoint(0)) });
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, arc.Normal, 2 * Reach);
            return solid.Faces.OfType<CylindricalFace>().First();
        }
    }
}
