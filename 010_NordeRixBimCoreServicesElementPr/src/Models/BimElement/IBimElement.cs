using Autodesk.Revit.DB;

namespace NordeRix.BimCore.Models.BimElement
{
    /// <summary>
    /// An element together with the document it was found in.
    /// </summary>
    public interface IBimElement
    {
        Element E { get; }

        Document Doc { get; }
    }
}
