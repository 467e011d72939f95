using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace NordeRix.ElementUtils
{
    public static partial class SelectionUtils
    {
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
