using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.Utilities.AppDomainUtils;

namespace NordeRix.Tests.SmartWalls
{
    /// <summary>Inserts for the walls of the SmartWalls tests (they need an open transaction) and the wall type gaps.</summary>
    internal static class SmartWallsModel
    {
        public static FamilyInstance NewDoor(Wall wall, XYZ location)
        {
            Document doc = wall.Document;
            FamilySymbol door = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .First(s => s.Category.Id.Value == (long)BuiltInCategory.OST_Doors);
            return doc.Create.NewFamilyInstance(location, door, wall, doc.GetElement(wall.LevelId) as Level, StructuralType.NonStructural);
        }
    

        private static readonly object GapsFile = new object();

        /// <summary>Runs the test with the gaps stored as the user's wall type gaps, then puts the user's file back; one test at a time.</summary>
        public static void WithWallTypeGaps(WallTypesXmlInformation gaps, Action test)
        {
            lock (GapsFile)
            {
                WithGaps(gaps, test);
            }
        }

        private static void WithGaps(WallTypesXmlInformation gaps, Action test)
        {
            string path = Path.Combine(ApplicationData.FolderPath, WallJoinsManager.wallTypesXmlFileName);
            string kept = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                ApplicationData.SerializeXml(gaps, WallJoinsManager.wallTypesXmlFileName);
                test();
            }
            finally
            {
                if (kept == null)
                {
                    File.Delete(path);
                }
                else
                {
                    File.WriteAllText(path, kept);
                }
            }
        }
    }
}
