using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.StorageClasses
{
    /// <summary>An element kept by its unique id, so it can be stored and found again.</summary>
    public class ElementDto
    {
        public ElementDto()
        {
        }

        public ElementDto(Element element)
        {
            UniqueId = element.UniqueId;
        }

        public string UniqueId { get; set; }

        public override bool Equals(object obj) => obj is ElementDto other && other.UniqueId == UniqueId;

        public override int GetHashCode() => UniqueId?.GetHashCode() ?? 0;
    }
}
