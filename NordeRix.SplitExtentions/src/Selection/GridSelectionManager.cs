using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.SelectionFilter;

namespace NordeRix.SplitExtentions.Selection
{
    /// <summary>The grids that split walls: all of the document's, or the selected ones, else picked.</summary>
    public static class GridSelectionManager
    {
        public static List<Grid> GetAllGrids(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(Grid)).Cast<Grid>().ToList();

        /// <summary>The selected grids; with none selected the user picks them, Esc giving none.</summary>
        public static List<Grid> GetSelectedGridsOrPrompt(UIDocument uiDoc)
        {
            var grids = SelectionUtils.GetElementsFromSelection(uiDoc).OfType<Grid>().ToList();
            if (grids.Count > 0)
            {
                return grids;
            }
            return PickElements<Grid>(uiDoc, e => e is Grid);
        }

        /// <summary>Lets the user pick elements that pass a predicate; Esc gives an empty list.</summary>
        internal static List<T> PickElements<T>(UIDocument uiDoc, System.Func<Element, bool> allow) where T : Element
        {
            try
            {
                return uiDoc.Selection.PickObjects(ObjectType.Element, new PredicateSelectionFilter(allow))
                    .Select(r => uiDoc.Document.GetElement(r)).OfType<T>().ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<T>();
            }
        }
    }
}
