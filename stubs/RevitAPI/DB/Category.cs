// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Real Revit values: the project compares them numerically.</summary>
    public enum BuiltInCategory : long
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Doors = -2000023,
        OST_CLines = -2000082,
        OST_GenericModel = -2000151,
        OST_Grids = -2000220,
        OST_Levels = -2000240,
        OST_Views = -2000279,
        OST_SWallRectOpening = -2000999,
    }

    public class Category
    {
        private static readonly Dictionary<BuiltInCategory, Category> Categories = new Dictionary<BuiltInCategory, Category>();

        private Category(BuiltInCategory builtInCategory)
        {
            BuiltInCategory = builtInCategory;
            Id = new ElementId(builtInCategory);
            Name = builtInCategory.ToString().Replace("OST_", "");
        }

        public ElementId Id { get; }
        public string Name { get; }
        public BuiltInCategory BuiltInCategory { get; }

        public static Category GetCategory(Document document, BuiltInCategory categoryId)
        {
            lock (Categories)
            {
                if (!Categories.TryGetValue(categoryId, out Category category))
                {
                    category = new Category(categoryId);
                    Categories[categoryId] = category;
                }
                return category;
            }
        }
    }
}
