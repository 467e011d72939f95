using Autodesk.Revit.DB;

namespace NordeRix.Utilities.Extensions
{
    public static partial class ElementIdExtensions
    {
        /// <summary>The id's number, whichever width the host's ids have.</summary>
        public static long IntOrLong(this ElementId id) => id.Value;
    }
}
