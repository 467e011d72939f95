using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static partial class CollectorUtils
    {
        public static Element GetElement(Document doc, long id) => DocumentUtils.GetElement(doc, id);
    }
}
