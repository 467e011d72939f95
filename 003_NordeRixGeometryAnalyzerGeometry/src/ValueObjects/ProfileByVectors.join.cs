using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    public partial class ProfileByVectors
    {
        /// <summary>
        /// The outline swept from the profile's plane along the direction by the depth; with
        /// withInnerLoops the openings stay holes through it.
        /// </summary>
        public Solid GetSolidForContour(XYZ direction, double depth, bool withInnerLoops = false)
        {
            var loops = new List<CurveLoop> { CurveLoop.Create(ContourLoop) };
            if (withInnerLoops)
            {
                loops.AddRange(InnerLoops.Select(CurveLoop.Create));
            }
            return GeometryCreationUtilities.CreateExtrusionGeometry(loops, direction, depth);
        }
    }
}
