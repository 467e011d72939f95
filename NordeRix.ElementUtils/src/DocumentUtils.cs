using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static class DocumentUtils
    {
        public static void DeleteElement(this Document doc, long id) => doc.Delete(new ElementId(id));

        public static void DeleteElement(this Document doc, ElementId id) => doc.Delete(id);

        public static void DeleteElement(this Document doc, List<ElementId> ids) => doc.Delete(ids);

        public static void RegenerateDocument(this Document doc) => doc.Regenerate();

        public static Element GetElement(this Document doc, long id) => doc.GetElement(new ElementId(id));

        /// <summary>The document's levels, lowest first.</summary>
        public static List<Level> GetAllLevels(this Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation).ToList();

        /// <summary>The document, then the linked documents open with it.</summary>
        public static List<Document> GetAllDocuments(Document doc)
        {
            var documents = new List<Document> { doc };
            documents.AddRange(doc.Application?.Documents.Where(d => d.IsLinked && d != doc) ?? Enumerable.Empty<Document>());
            return documents;
        }
    }
}
