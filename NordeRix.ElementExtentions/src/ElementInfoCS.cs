using Autodesk.Revit.DB;

namespace NordeRix.ElementExtentions
{
    /// <summary>An element listed in a browser; equal for the same element of the same document.</summary>
    public class ElementInfoCS
    {
        public ElementInfoCS(Element element)
        {
            Element = element;
        }

        public Element Element { get; }

        /// <summary>True for an element of a linked document, which can't be edited.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>The element hosting an instance or an opening; null for other elements.</summary>
        public static Element GetHostElement(Element element)
        {
            switch (element)
            {
                case FamilyInstance instance:
                    return instance.Host;
                case Opening opening:
                    return opening.Host;
                default:
                    return null;
            }
        }

        public override bool Equals(object obj) =>
            obj is ElementInfoCS other && other.Element.Id == Element.Id && other.Element.Document == Element.Document;

        public override int GetHashCode() => Element.Id.GetHashCode();
    }
}
