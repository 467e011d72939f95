using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementUtils;
using NordeRix.SplitExtentions.Enums;

namespace NordeRix.SplitExtentions.Selection
{
    /// <summary>
    /// The reference planes that split walls: all of the document's, or the selected ones, else
    /// picked; Vertical keeps only the planes standing upright.
    /// </summary>
    public static class ReferencePlanesSelectionManager
    {
        public static List<ReferencePlane> GetAll(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(ReferencePlane)).Cast<ReferencePlane>().ToList();

        public static List<ReferencePlane> GetSelectedOrPrompt(UIDocument uiDoc, SplitDirection splitDirection)
        {
            Func<Element, bool> allow = e => e is ReferencePlane plane && (splitDirection != SplitDirection.Vertical || Math.Abs(plane.Normal.Z) < 1e-9);
            var planes = SelectionUtils.GetElementsFromSelection(uiDoc).Where(allow).Cast<ReferencePlane>().ToList();
            if (planes.Count > 0)
            {
                return planes;
            }
            return GridSelectionManager.PickElements<ReferencePlane>(uiDoc, allow);
        }
    }
}
