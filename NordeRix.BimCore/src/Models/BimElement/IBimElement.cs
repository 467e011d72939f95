using Autodesk.Revit.DB;

namespace NordeRix.BimCore.Models.BimElement
{
    /// <summary>An element with the document it was found in.</summary>
    public interface IBimElement
    {
        Element E { get; }

        Document Doc { get; }
    }
}
