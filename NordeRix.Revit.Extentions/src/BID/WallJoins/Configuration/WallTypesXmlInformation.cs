using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.Extentions.BID.WallJoins.Configuration
{
    /// <summary>
    /// The gap records of the wall types, kept by type name so they hold in every project.
    /// </summary>
    public class WallTypesXmlInformation
    {
        public List<WallTypeGapInformation> WallTypes { get; set; } = new List<WallTypeGapInformation>();

        /// <summary>
        /// The record of the wall type, or of a wall's type; a type without one gets a new record
        /// with no gaps.
        /// </summary>
        public WallTypeGapInformation AddUpdateType(Element typeOrWall)
        {
            string name = ((typeOrWall as Wall)?.WallType ?? typeOrWall).Name;
            WallTypeGapInformation info = WallTypes.Find(x => x.WallTypeName == name);
            if (info == null)
            {
                info = new WallTypeGapInformation { WallTypeName = name };
                WallTypes.Add(info);
            }
            return info;
        }

        /// <summary>
        /// Replaces the record of the same wall type, or adds it.
        /// </summary>
        public void AddUpdateType(WallTypeGapInformation info)
        {
            WallTypes.RemoveAll(x => x.WallTypeName == info.WallTypeName);
            WallTypes.Add(info);
        }

        /// <summary>
        /// The gap between split pieces of the wall: the structural gap for a structural wall, the
        /// other for the rest; 0 when its type has no record.
        /// </summary>
        public double GetGapDistanceForType(Wall wall)
        {
            WallTypeGapInformation info = Find(wall);
            return info == null ? 0 : IsStructural(wall) ? info.GapDistance : info.GapDistanceNonStructural;
        }

        public double GetHorizontalGapDistanceForType(Wall wall)
        {
            WallTypeGapInformation info = Find(wall);
            return info == null ? 0 : IsStructural(wall) ? info.GapDistanceHorizontal : info.GapDistanceNonStructuralHorizontal;
        }

        private WallTypeGapInformation Find(Wall wall) => WallTypes.Find(x => x.WallTypeName == wall.WallType?.Name);

        private static bool IsStructural(Wall wall) => wall.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT)?.AsInteger() == 1;
    }
}
