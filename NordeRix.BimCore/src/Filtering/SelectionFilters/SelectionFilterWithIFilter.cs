using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using NordeRix.Common.Filtering.Interfaces;

namespace NordeRix.BimCore.Filtering.SelectionFilters
{
    /// <summary>
    /// Lets the user pick the elements the filter passes, limited to the available categories and
    /// elements when those are given.
    /// </summary>
    public class SelectionFilterWithIFilter : ISelectionFilter
    {
        private readonly IFilter<Element> _filter;

        public SelectionFilterWithIFilter(IFilter<Element> filter)
        {
            _filter = filter;
        }

        public List<BuiltInCategory> AvailableCategories { get; set; }

        public List<string> AvailableElementUID { get; set; }

        public bool AllowElement(Element elem) =>
            elem != null
            && (AvailableCategories == null || (elem.Category != null && AvailableCategories.Exists(c => (long)c == elem.Category.Id.Value)))
            && (AvailableElementUID == null || AvailableElementUID.Contains(elem.UniqueId))
            && (_filter == null || _filter.Passes(elem));

        public bool AllowReference(Reference reference, XYZ position) => false;
    }
}
