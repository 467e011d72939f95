/*
 * Declares two enums: tooth positions and interlock kinds.
 */
using NordeRix.Geometry.Extentions;

namespace NordeRix.Revit.SmartWalls.Classes.DTO
{
    public enum InterlockToothPosition
    {
        Bottom,
        Top
    }

    public enum InterlockType
    {
        Calculated,
        Equal
    }
}
