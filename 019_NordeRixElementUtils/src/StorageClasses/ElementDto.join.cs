using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.StorageClasses
{
    public partial class ElementDto
    {
        public ElementDto()
        {
        }

        public ElementDto(Element element)
        {
            UniqueId = element.UniqueId;
        }
    }
}
