using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace NordeRix.ElementUtils.SelectionFilter
{
    /// <summary>Lets through the elements the predicate accepts; references are not picked.</summary>
    public class PredicateSelectionFilter : ISelectionFilter
    {
        private readonly Func<Element, bool> _predicate;

        public PredicateSelectionFilter(Func<Element, bool> predicate)
        {
            _predicate = predicate;
        }

        public bool AllowElement(Element elem) => _predicate(elem);

        public bool AllowReference(Reference reference, XYZ position) => false;
    }
}
