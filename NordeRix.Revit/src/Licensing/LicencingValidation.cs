using System;
using Autodesk.Revit.UI;

namespace NordeRix.Licensing
{
    public static class LicencingValidation
    {
        /// <summary>Runs the action only when the licence check passes; otherwise tells the user.</summary>
        public static void StartIfValid(Action action, Func<bool> licenceCheck)
        {
            if (licenceCheck())
            {
                action();
            }
            else
            {
                TaskDialog.Show("Licence", "No valid licence was found for this product, so the command does not run.");
            }
        }
    }
}
