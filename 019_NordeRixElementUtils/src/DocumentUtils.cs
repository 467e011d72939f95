using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static partial class DocumentUtils
    {
        public static void DeleteElement(this Document doc, long id) => doc.Delete(new ElementId(id));

        public static void DeleteElement(this Document doc, ElementId id) => doc.Delete(id);

        public static void RegenerateDocument(this Document doc) => doc.Regenerate();

        public static Element GetElement(this Document doc, long id) => doc.GetElement(new ElementId(id));
    }
}
