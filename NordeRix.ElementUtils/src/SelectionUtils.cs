using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace NordeRix.ElementUtils
{
    /// <summary>
    /// Reads elements from the current selection or asks the user to pick them; the user's Esc
    /// gives nothing (null or an empty list), never an exception.
    /// </summary>
    public static class SelectionUtils
    {
        public static List<Element> GetElementsFromSelection(UIDocument uiDoc) => GetElementsFromSelection(uiDoc, null);

        public static List<Element> GetElementsFromSelection(this UIDocument uiDoc, ISelectionFilter filter) =>
            uiDoc.GetSelectionElements().Where(e => filter == null || filter.AllowElement(e)).ToList();

        /// <summary>The selected elements of the given categories (all when none are given).</summary>
        public static List<Element> GetElementsFromSelection(UIDocument uiDoc, List<long> categoryIds, ISelectionFilter filter) =>
            uiDoc.GetSelectionElements().Where(e => (categoryIds == null || categoryIds.Count == 0 || (e.Category != null && categoryIds.Contains(e.Category.Id.Value)))
                && (filter == null || filter.AllowElement(e))).ToList();

        /// <summary>
        /// The picked elements; a number above zero asks for that many and gives none when the
        /// user picks another count. The picked elements become the selection when highlighted.
        /// </summary>
        public static List<Element> PromptUserToSelectInModelMultiEscape(this UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string message, bool highlightSelection = false, int number = 0)
        {
            List<Element> elements = PromptUserToSelectInModelReferenceMultiEscape(uiDoc, objectType, filter, message)
                .Select(r => uiDoc.Document.GetElement(r)).Where(e => e != null).Distinct().ToList();
            if (number > 0 && elements.Count != number)
            {
                return new List<Element>();
            }
            if (highlightSelection)
            {
                uiDoc.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
            }
            return elements;
        }

        public static List<Reference> PromptUserToSelectInModelReferenceMultiEscape(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string message)
        {
            try
            {
                return uiDoc.Selection.PickObjects(objectType, filter, message).ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<Reference>();
            }
        }

        public static Reference PromptUserToSelectInModelReference(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string message, ref bool isEscaped)
        {
            try
            {
                isEscaped = false;
                return uiDoc.Selection.PickObject(objectType, filter, message);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                isEscaped = true;
                return null;
            }
        }

        public static Element PromptUserToSelectInModel(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string message)
        {
            bool isEscaped = false;
            Reference reference = PromptUserToSelectInModelReference(uiDoc, objectType, filter, message, ref isEscaped);
            return reference == null ? null : uiDoc.Document.GetElement(reference);
        }

        /// <summary>The elements selected in the document.</summary>
        public static IEnumerable<Element> GetSelectionElements(this UIDocument uiDoc) =>
            uiDoc.Selection.GetElementIds().Select(id => uiDoc.Document.GetElement(id)).Where(e => e != null).ToList();

        public static void ClearSelection(this UIDocument uiDoc) => uiDoc.Selection.SetElementIds(new List<ElementId>());

        /// <summary>True when the selected elements are of more than one category.</summary>
        public static bool IsMultipleCategoriesSelected(this UIDocument uiDoc) =>
            uiDoc.GetSelectionElements().Select(e => e.Category?.Id).Distinct().Count() > 1;

        /// <summary>Lets the user pick one element and makes it the selection; null, the selection kept, when the pick is cancelled.</summary>
        public static Element PickOne(this UIDocument uiDoc)
        {
            try
            {
                Element element = uiDoc.Document.GetElement(uiDoc.Selection.PickObject(ObjectType.Element));
                uiDoc.Selection.SetElementIds(new List<ElementId> { element.Id });
                return element;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }
    }
}
