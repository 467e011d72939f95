using Autodesk.Revit.DB;

namespace NordeRix.BimCore.Models.BimElement
{
    public class ElementAndDocInstance : IBimElement
    {
        private ElementAndDocInstance(Element element, Document doc)
        {
            E = element;
            Doc = doc;
        }

        public Element E { get; }

        public Document Doc { get; }

        /// <summary>
        /// Without a document the element's own document is taken.
        /// </summary>
        public static IBimElement Create(Element element, Document doc)
        {
            return new ElementAndDocInstance(element, doc ?? element.Document);
        }
    }
}
