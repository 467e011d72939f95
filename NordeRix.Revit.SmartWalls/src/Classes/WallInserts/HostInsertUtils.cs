/*
 * Turns a wall's openings and hosted elements into one list of HostInsert records, each with a
 * location line found by projecting the element's outline onto the wall's location curve. Both
 * GetWallHostInserts overloads build the list in a fixed order: openings, system openings, profile
 * openings, then hosted family instances. The gap checks rebuild that list from the wall and then
 * test each split point against it, stopping at the first match.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using NordeRix.Geometry;
using NordeRix.GeometryAnalyzer.DataClasses;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.Persistance;
using NordeRix.SplitExtentions.SplitBusinessLogic;
using NordeRix.SplitExtentions.Utilities;

namespace NordeRix.Revit.SmartWalls.Classes.WallInserts
{
    public static class HostInsertUtils
    {
        /// <summary>
        /// Each hosted element must be a FamilyInstanceInformation, because the cast throws
        /// otherwise; every one becomes a FamilyInstance insert with a zero value, three true flags
        /// and the Avoid splitting type.
        /// </summary>
        private static List<HostInsert> GetHostInserts(List<HostedElementInformation> elementInfos, SplitByElementsSettings config, Curve projectionLine)
        {
            List<HostInsert> hInserts = new List<HostInsert>();
            foreach (HostedElementInformation element in elementInfos)
            {
                Curve locationLine = HostObjectInsertUtils.GetLocationLineBasedOnOutline(element.ElementOutline, projectionLine);
                hInserts.Add(new HostInsert(((FamilyInstanceInformation)element).Guid, locationLine, InsertCategory.FamilyInstance, 0d, true, true, true, InsertSplittingType.Avoid));
            }

            return hInserts;
        }
        
        public static List<HostInsert> GetWallHostInserts(this Wall wall, SplitByElementsSettings config)
        {
            List<HostInsert> hInserts = new List<HostInsert>();
            OriginalWallInformation wallInfo = new OriginalWallInformation(wall);
            // One location curve is the projection line for every insert group, so all location
            // lines are measured against the same curve.
            Curve projectionLine = LocationUtils.GetLocationCurveCurveAsCopy(wall);
            hInserts.AddRange(HostObjectInsertUtils.GetHostInserts(wallInfo.Inserts.Openings, config, projectionLine));
            hInserts.AddRange(HostObjectInsertUtils.GetHostInserts(wallInfo.Inserts.SystemOpenings, config, projectionLine));
            hInserts.AddRange(HostObjectInsertUtils.GetHostInserts(wallInfo.Inserts.ProfileOpenings, config, projectionLine));
            // Hosted elements go through the local overload rather than HostObjectInsertUtils, and
            // that overload is what gives them the fixed FamilyInstance settings.
            hInserts.AddRange(GetHostInserts(wallInfo.Inserts.HostedElements, config, projectionLine));
            return hInserts;
        }
        
        /// <summary>
        /// Gives the same result as the Wall overload, but reuses an OriginalWallInformation that
        /// is already built instead of constructing one from the wall.
        /// </summary>
        public static List<HostInsert> GetWallHostInserts(this OriginalWallInformation wallInfo, SplitByElementsSettings config)
        {
            List<HostInsert> hInserts = new List<HostInsert>();
            Curve projectionLine = LocationUtils.GetLocationCurveCurveAsCopy(wallInfo.WallElement);
            hInserts.AddRange(HostObjectInsertUtils.GetHostInserts(wallInfo.Inserts.Openings, config, projectionLine));
            hInserts.AddRange(HostObjectInsertUtils.GetHostInserts(wallInfo.Inserts.SystemOpenings, config, projectionLine));
            hInserts.AddRange(HostObjectInsertUtils.GetHostInserts(wallInfo.Inserts.ProfileOpenings, config, projectionLine));
            hInserts.AddRange(GetHostInserts(wallInfo.Inserts.HostedElements, config, projectionLine));
            return hInserts;
        }
        
        public static bool IsAnyGapAroundAnyInsertLocation(Wall wall, List<XYZ> splitPoints, SplitByElementsSettings splitByElementsConfig, double gap)
        {
            // The insert list is rebuilt on every call, and an empty splitPoints list returns
            // false.
            List<HostInsert> hInserts = GetWallHostInserts(wall, splitByElementsConfig);

            foreach (XYZ point in splitPoints)
            {
                if (HostObjectInsertUtils.IsGapAroundAnyInsertLocation(point, gap, hInserts))
                {
                    return true;
                }
            }

            return false;
        }
        
        public static bool IsAnyGapAroundAnyProfileOpening(Wall wall, List<XYZ> splitPoints, SplitByElementsSettings splitByElementsConfig, double gap)
        {
            // Same scan as above, but only profile openings count, as decided by
            // HostObjectInsertUtils.IsGapAroundAnyProfileOpening.
            List<HostInsert> hInserts = GetWallHostInserts(wall, splitByElementsConfig);

            foreach (XYZ point in splitPoints)
            {
                if (HostObjectInsertUtils.IsGapAroundAnyProfileOpening(point, gap, hInserts))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
