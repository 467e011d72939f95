using Autodesk.Revit.DB;

namespace NordeRix.BimCore.Models.BimElement
{
    /// <summary>An element and its document; with no document given, the element's own.</summary>
    public class ElementAndDocInstance : IBimElement
    {
        private ElementAndDocInstance(Element element, Document doc)
        {
            E = element;
            Doc = doc ?? element?.Document;
        }

        public Element E { get; }

        public Document Doc { get; }

        public static IBimElement Create(Element element, Document doc) => new ElementAndDocInstance(element, doc);
    }
}
