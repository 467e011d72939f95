using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.GeometryAnalyzer.Utils;
using NordeRix.GeometryAnalyzer.ValueObjects;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.Services
{
    /// <summary>Bounding planes of a host object's solid geometry.</summary>
    public class HostObjectBoundingPlanesCalculator
    {
        private readonly DocumentContainer _docH;

        public HostObjectBoundingPlanesCalculator(DocumentContainer docH)
        {
            _docH = docH;
        }

        public BoundingPlanes Provide(Wall wall, PV pv)
        {
            var edges = wall.get_Geometry(new Options()).OfType<Solid>().SelectMany(s => s.Edges).Select(e => e.AsCurve()).ToList();
            return BoundingPlanesUtils.CreateBoundingPlanes(edges, pv);
        }
    }
}
