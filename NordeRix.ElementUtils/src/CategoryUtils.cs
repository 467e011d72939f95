using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static class CategoryUtils
    {
        public static Category GetCategory(Document doc, BuiltInCategory category) => Category.GetCategory(doc, category);
    }
}
