using Autodesk.Revit.DB;

namespace NordeRix.Revit.UValue.Utils
{
    public static class ElementGetter
    {
        /// <summary>Whether a still valid element keeps valid: a wall or wall type only when it is a basic one (no curtain or stacked wall).</summary>
        public static bool CheckForValidType(Element element, bool validType)
        {
            WallType type = element as WallType ?? (element as Wall)?.WallType;
            return validType && (type == null || type.Kind == WallKind.Basic);
        }
    }
}
