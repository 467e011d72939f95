using Autodesk.Revit.DB;

namespace NordeRix.ElementExtentions
{
    /// <summary>
    /// A document whose elements are collected, as the element providers take it.
    /// </summary>
    public class DocumentInfo
    {
        public DocumentInfo(Document doc)
        {
            Doc = doc;
        }

        public Document Doc { get; }
    }
}
