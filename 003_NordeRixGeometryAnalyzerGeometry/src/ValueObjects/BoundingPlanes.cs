using NordeRix.Geometry.Models;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    /// <summary>The planes that close an element in on each side, each facing outwards.</summary>
    public partial class BoundingPlanes : BoundingPlanesBase
    {
    }
}
