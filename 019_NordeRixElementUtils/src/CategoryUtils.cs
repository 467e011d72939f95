using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static partial class CategoryUtils
    {
        public static Category GetCategory(Document doc, BuiltInCategory category) => Category.GetCategory(doc, category);
    }
}
