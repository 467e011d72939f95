using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.SplitExtentions.Models;

namespace NordeRix.SplitExtentions.Persistance.Providers
{
    /// <summary>
    /// Split points where the vertical planes of grids, reference planes or cut lines cross an
    /// element's profile curve, inside it; planes that are null are skipped.
    /// </summary>
    public class SplitPointsByGridsProvider
    {
        private const double Tolerance = 1e-6;
        private readonly List<GridPlane> _planes;

        public SplitPointsByGridsProvider(List<Grid> grids)
        {
            _planes = grids.Where(g => g?.Curve is Line).Select(g => new GridPlane((Line)g.Curve)).ToList();
        }

        public SplitPointsByGridsProvider(List<GridPlane> planes)
        {
            _planes = planes;
        }

        public List<XYZ> Provide(ElementInfo elementInfo)
        {
            Curve profile = elementInfo.ProfileCurve;
            var points = new List<XYZ>();
            foreach (GridPlane gridPlane in _planes.Where(p => p?.GridsPlane != null))
            {
                XYZ point = gridPlane.GridsPlane.Intersect(profile);
                if (point != null && point.DistanceTo(profile.GetEndPoint(0)) > Tolerance && point.DistanceTo(profile.GetEndPoint(1)) > Tolerance
                    && !points.Any(p => p.IsAlmostEqualTo(point)))
                {
                    points.Add(point);
                }
            }
            return points;
        }
    }
}
