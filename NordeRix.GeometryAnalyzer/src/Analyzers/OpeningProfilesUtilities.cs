using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.Analyzers
{
    public static class OpeningProfilesUtilities
    {
        /// <summary>
        /// Each opening through the wall's side, on the plane of its location curve: the box round
        /// it and its edges. Empty when the wall has none.
        /// </summary>
        public static List<Tuple<Outline, CurveArray>> GetWallOpeningsOutlinesAndEdges(Wall wall) =>
            BaseProfileManager.GetSideFaceLoops(wall).Skip(1).Select(l =>
            {
                var points = l.SelectMany(c => c.Tessellate()).ToList();
                var outline = new Outline(points[0], points[0]);
                points.ForEach(outline.AddPoint);
                return Tuple.Create(outline, l.GetCurveArray());
            }).ToList();
    }
}
