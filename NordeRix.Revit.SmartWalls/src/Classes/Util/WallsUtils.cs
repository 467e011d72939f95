/*
 * Decides whether any wall in a set hosts an opening, and gives a wall's start-to-end direction.
 * The reference overload resolves each reference through the document, keeps only walls, and
 * passes the list to the wall overload. That overload inspects only walls whose location curve is
 * a line. For those, it asks for host inserts under the split settings and keeps the ones of
 * proper width in the window, door, generic or system category. The direction helper takes the
 * location curve's vector and negates it unless the wall is flipped.
 */
using NordeRix.Geometry;
using NordeRix.Revit.SmartWalls.Classes.WallInserts;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.Persistance;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using NordeRix.Utilities;
using System.Linq;
using NordeRix.GeometryAnalyzer.DataClasses;

namespace NordeRix.Revit.SmartWalls.Classes.Util
{
    public static class WallsUtils
    {
        /// <summary>
        /// References that do not resolve to a wall are skipped. Returns false when doc or the list
        /// is null.
        /// </summary>
        public static bool ExistOpenings(Document doc, List<Reference> wallRreferences, SplitByElementsSettings splitByElementsSettings)
        {
            if (doc == null || wallRreferences == null)
            {
                return false;
            }
            List<Wall> walls = new List<Wall>();
            foreach (Reference reference in wallRreferences)
            {
                if (doc.GetElement(reference) is Wall wall)
                {
                    walls.Add(wall);
                }
            }
            return ExistOpenings(doc, walls, splitByElementsSettings);
        }

        /// <summary>
        /// Also returns false for null settings or an empty wall list, since the loop then finds
        /// nothing.
        /// </summary>
        public static bool ExistOpenings(Document doc, List<Wall> walls, SplitByElementsSettings splitByElementsSettings)
        {
            if (doc == null || walls == null || splitByElementsSettings == null)
            {
                return false;
            }
            // Only straight walls are checked, so curved walls never report openings. An insert
            // counts only if it has a proper width and one of the four categories. Returns on the
            // first match.
            foreach (Wall wall in walls)
            {
                if (LocationUtils.GetLocationCurveCurveAsCopy(wall) is Line)
                {
                    // A null result from GetWallHostInserts stays null through the ?. call, and
                    // the null-or-empty check below catches it.
                    List<HostInsert> hostInserts = wall.GetWallHostInserts(splitByElementsSettings)?.FindAll((HostInsert x) => x.IsProperWidth);
                    if (!hostInserts.IsNullOrEmptyIList() && hostInserts.Any(x => x.Category == InsertCategory.Window || 
                                                                                  x.Category == InsertCategory.Door ||
                                                                                  x.Category == InsertCategory.Generic ||
                                                                                  x.Category == InsertCategory.System))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public static XYZ GetStartToEndDirectionOfWall(this Wall wall)
        {
            Curve curve = LocationUtils.GetLocationCurveCurve(wall);
            // A flipped wall keeps the curve's own vector, and any other wall gets the reversed
            // one, so the same curve gives opposite results in the two cases.
            if (wall.Flipped)
            {
                return VectorUtils.GetVectorOfCurve(curve);
            }
            return VectorUtils.GetVectorOfCurve(curve).Negate();
        }

    }
}
