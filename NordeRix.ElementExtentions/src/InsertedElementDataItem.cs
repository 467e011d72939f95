using Autodesk.Revit.DB;

namespace NordeRix.ElementExtentions.StorageClasses
{
    /// <summary>An element inserted for another one (RelatedElement).</summary>
    public class InsertedElementDataItem
    {
        public Element RelatedElement { get; set; }
        public Element InsertedElement { get; set; }
    }
}
