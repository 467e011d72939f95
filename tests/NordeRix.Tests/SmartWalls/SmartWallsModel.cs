using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace NordeRix.Tests.SmartWalls
{
    /// <summary>Inserts for the walls of the SmartWalls tests; need an open transaction.</summary>
    internal static class SmartWallsModel
    {
        public static FamilyInstance NewDoor(Wall wall, XYZ location)
        {
            Document doc = wall.Document;
            FamilySymbol door = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .First(s => s.Category.Id.Value == (long)BuiltInCategory.OST_Doors);
            return doc.Create.NewFamilyInstance(location, door, wall, doc.GetElement(wall.LevelId) as Level, StructuralType.NonStructural);
        }
    }
}
