using Autodesk.Revit.DB;

namespace NordeRix.Utilities.Extensions
{
    public static partial class ElementIdExtensions
    {
        public static ElementId Create(this long id) => new ElementId(id);
    }
}
