using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace NordeRix.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets through the elements the predicate accepts; references only when a reference predicate
    /// is given and accepts them.
    /// </summary>
    public class PredicateSelectionFilter : ISelectionFilter
    {
        private readonly Func<Element, bool> _predicate;

        private readonly Func<Reference, XYZ, bool> _referencePredicate;

        public PredicateSelectionFilter(Func<Element, bool> predicate, Func<Reference, XYZ, bool> referencePredicate = null)
        {
            _predicate = predicate;
            _referencePredicate = referencePredicate;
        }

        public bool AllowElement(Element elem) => _predicate(elem);

        public bool AllowReference(Reference reference, XYZ position) => _referencePredicate?.Invoke(reference, position) ?? false;
    }
}
