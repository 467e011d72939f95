using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.ElementUtils
{
    public static partial class DocumentUtils
    {
        public static void DeleteElement(this Document doc, List<ElementId> ids) => doc.Delete(ids);

        /// <summary>The document's levels, lowest first.</summary>
        public static List<Level> GetAllLevels(this Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation).ToList();
    }
}
