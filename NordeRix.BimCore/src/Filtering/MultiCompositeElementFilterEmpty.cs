using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Common.Filtering.Interfaces;

namespace NordeRix.BimCore.Filtering
{
    /// <summary>Element filters that all must pass; with none added every element passes.</summary>
    public class MultiCompositeElementFilterEmpty : IFilter<Element>
    {
        public List<IFilter<Element>> Filters { get; } = new List<IFilter<Element>>();

        public bool Passes(Element item) => Filters.All(f => f.Passes(item));
    }
}
