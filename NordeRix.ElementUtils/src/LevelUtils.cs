using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Utilities;

namespace NordeRix.ElementUtils
{
    public static class LevelUtils
    {
        /// <summary>The document's levels, lowest first.</summary>
        public static List<Level> GetAllLevels(Document doc) => doc.GetAllLevels();

        /// <summary>
        /// The level at the elevation, else the nearest one below it (or above it when below is
        /// false); with orNearest, the nearest level of all when there is none on that side.
        /// </summary>
        public static Level GetLevelByElevationOrNearest(double elevation, bool orNearest, Document doc, List<Level> levels, bool below = true)
        {
            levels = levels ?? GetAllLevels(doc);
            Level result = levels.FirstOrDefault(l => Math.Abs(l.Elevation - elevation) < DoubleUtilities.Tolerance);
            if (result == null)
            {
                result = below
                    ? levels.Where(l => l.Elevation < elevation).OrderByDescending(l => l.Elevation).FirstOrDefault()
                    : levels.Where(l => l.Elevation > elevation).OrderBy(l => l.Elevation).FirstOrDefault();
            }

            if (result == null && orNearest)
            {
                result = levels.OrderBy(l => Math.Abs(l.Elevation - elevation)).FirstOrDefault();
            }

            return result;
        }
    }
}
