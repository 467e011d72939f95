using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.ElementUtils
{
    public static partial class SolidUtilities
    {
        /// <summary>The closed loop swept along the direction by the distance.</summary>
        public static Solid GetInflatedSolid(this List<Curve> loop, XYZ direction, double distance) =>
            GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(loop) }, direction, distance);

        /// <summary>The face's loops swept along the direction by the distance.</summary>
        public static Solid GetSolid(this Face face, XYZ direction, double distance) =>
            GeometryCreationUtilities.CreateExtrusionGeometry(face.GetEdgesAsCurveLoops().ToList(), direction, distance);
    }
}
