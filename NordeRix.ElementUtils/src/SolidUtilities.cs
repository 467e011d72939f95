using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static class SolidUtilities
    {
        /// <summary>The element's solids with volume; the flag also takes those inside instances.</summary>
        public static List<Solid> GetSolids(Element element, bool includeInstances)
        {
            var solids = new List<Solid>();
            Collect(element.get_Geometry(new Options()), includeInstances, solids);
            return solids;
        }

        public static List<Face> GetSolidFaces(Solid solid) => solid.Faces.Cast<Face>().ToList();

        /// <summary>The closed loop swept along the direction by the distance.</summary>
        public static Solid GetInflatedSolid(this List<Curve> loop, XYZ direction, double distance) =>
            GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(loop) }, direction, distance);

        /// <summary>The face's loops swept along the direction by the distance.</summary>
        public static Solid GetSolid(this Face face, XYZ direction, double distance) =>
            GeometryCreationUtilities.CreateExtrusionGeometry(face.GetEdgesAsCurveLoops().ToList(), direction, distance);

        private static void Collect(IEnumerable<GeometryObject> geometry, bool includeInstances, List<Solid> solids)
        {
            foreach (GeometryObject obj in geometry)
            {
                if (obj is Solid solid && solid.Volume > 0)
                {
                    solids.Add(solid);
                }
                else if (includeInstances && obj is GeometryInstance instance)
                {
                    Collect(instance.GetInstanceGeometry(), true, solids);
                }
            }
        }
    }
}
