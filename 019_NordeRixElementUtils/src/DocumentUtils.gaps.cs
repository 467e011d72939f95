using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static partial class DocumentUtils
    {
        /// <summary>The document, then the linked documents open with it.</summary>
        public static List<Document> GetAllDocuments(Document doc)
        {
            var documents = new List<Document> { doc };
            documents.AddRange(doc.Application?.Documents.Where(d => d.IsLinked && d != doc) ?? Enumerable.Empty<Document>());
            return documents;
        }
    }
}
