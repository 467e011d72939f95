using Autodesk.Revit.DB;

namespace NordeRix.Utilities.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>The id's number, whichever width the host's ids have.</summary>
        public static long IntOrLong(this ElementId id) => id.Value;

        public static ElementId Create(this long id) => new ElementId(id);
    }
}
