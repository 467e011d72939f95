using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    /// <summary>A profile in its plane P, read through the directions PV.</summary>
    public partial class ProfileByVectors
    {
        public Plane P { get; set; }
        public PV PV { get; set; }

        /// <summary>The outline, counterclockwise about PV.N.</summary>
        public List<Curve> ContourLoop { get; set; } = new List<Curve>();

        /// <summary>The outline's curves whose outside faces up (PV.Top).</summary>
        public List<Curve> TopSide { get; set; } = new List<Curve>();

        /// <summary>Loops inside the outline (openings).</summary>
        public List<List<Curve>> InnerLoops { get; set; } = new List<List<Curve>>();
    }
}
