using Autodesk.Revit.DB;

namespace NordeRix.ElementExtentions
{
    public partial class ElementInfoCS
    {
        /// <summary>The element hosting an instance or an opening; null for other elements.</summary>
        public static Element GetHostElement(Element element)
        {
            switch (element)
            {
                case FamilyInstance instance:
                    return instance.Host;
                case Opening opening:
                    return opening.Host;
                default:
                    return null;
            }
        }
    }
}
