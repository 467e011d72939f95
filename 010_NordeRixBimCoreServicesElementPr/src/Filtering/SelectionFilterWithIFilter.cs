using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using NordeRix.Common.Filtering.Interfaces;

namespace NordeRix.BimCore.Filtering.SelectionFilters
{
    /// <summary>
    /// Lets the user pick elements of the available categories and, when given, only the available
    /// elements (by UniqueId) that the filter passes.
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

        public bool AllowElement(Element elem)
        {
            if (AvailableCategories != null && AvailableCategories.Count > 0 &&
                (elem.Category == null || !AvailableCategories.Contains((BuiltInCategory)elem.Category.Id.IntegerValue)))
            {
                return false;
            }

            if (AvailableElementUID != null && AvailableElementUID.Count > 0 && !AvailableElementUID.Contains(elem.UniqueId))
            {
                return false;
            }

            return _filter == null || _filter.IsValid(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
