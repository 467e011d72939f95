using Autodesk.Revit.DB;
using NordeRix.Common.Filtering.Interfaces;

namespace NordeRix.BimCore.Filtering
{
    /// <summary>A composite element filter with no filters in it: every element passes.</summary>
    public class MultiCompositeElementFilterEmpty : IFilter<Element>
    {
        public bool IsValid(Element item)
        {
            return true;
        }
    }
}
