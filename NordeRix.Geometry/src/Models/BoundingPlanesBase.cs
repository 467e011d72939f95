using Autodesk.Revit.DB;

namespace NordeRix.Geometry.Models
{
    /// <summary>The planes that close an element in on each side, each facing outwards.</summary>
    public class BoundingPlanesBase
    {
        public Plane Left { get; set; }
        public Plane Right { get; set; }
        public Plane Top { get; set; }
        public Plane Bottom { get; set; }
        public Plane Front { get; set; }
        public Plane Back { get; set; }
    }
}
