using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static class CalculatedParams
    {
        /// <summary>The host of a family instance, or null for other elements.</summary>
        public static Element GetHost(Element element) => (element as FamilyInstance)?.Host;
    }
}
