/*
 * Gathers doors hosted by a wall, first from the current selection and, if that yields none, by
 * prompting the user to pick in the model. One predicate filter drives both steps, so the prompt
 * accepts the same elements the pre-selection check keeps.
 */
using NordeRix.BimCore.Models.GlobalParamsAndValues.Keys;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.ExtensionMethods;
using NordeRix.ElementUtils.SelectionFilter;
using NordeRix.SplitExtentions.BusinessLogic.SplitWalls;
using NordeRix.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using NordeRix.BimCore.Models.Common.Constants;
using NordeRix.Utilities.Extensions;

using ElementId = Autodesk.Revit.DB.ElementId;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.Selection;

public class DoorSelectionManager
{
    public static List<Element> GetSelectedDoorsWithWallHostOrPrompt(UIDocument uiDoc, string message)
    {
        PredicateSelectionFilter filter = new PredicateSelectionFilter(DoorHasWallHost);
        List<Element> selectedElems = uiDoc.GetElementsFromSelection(filter);
        // The user is prompted only when the selection holds no qualifying door. A selection where
        // only some elements match returns just what the filter let through, with no prompt.
        if (selectedElems.Count == 0)
        {
            selectedElems =
                uiDoc.PromptUserToSelectInModelMultiEscape(ObjectType.Element, filter, message);
        }

        return selectedElems;
    }

    private static bool DoorHasWallHost(Element element)
    {
        try
        {
            if (element != null)
            {
                
                ElementId categoryEI = element.Category?.Id;
                // Any element with a null category, a non-door category or a host lookup that
                // throws is rejected, because the catch falls through to the final false.
                if (categoryEI?.IntOrLong() == (int) BuiltInCategory.OST_Doors)
                {
                    return CalculatedParams.GetHost(element) is Wall;
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }
}
