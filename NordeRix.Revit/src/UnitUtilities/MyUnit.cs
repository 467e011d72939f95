using System;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.UnitUtilities
{
    /// <summary>Values as the user sees and types them, in the document's display units.</summary>
    public static class MyUnit
    {
        /// <summary>The typed text in internal units; a FormatException when it isn't a value of the kind.</summary>
        public static double ConvertToApiFromVisibleStringValue(string value, Document doc, ForgeTypeId specTypeId)
        {
            if (!UnitFormatUtils.TryParse(doc.GetUnits(), specTypeId, value, out double parsed))
            {
                throw new FormatException("Not a value: " + value);
            }
            return parsed;
        }

        /// <summary>The length in the document's display units, or in the given format.</summary>
        public static string ConvertLengthFromApiToVisibleStringValue(double value, Document doc, bool forEditing, FormatOptions formatOptions = null, int currentDrawingArea = -1)
        {
            var options = new FormatValueOptions();
            options.SetFormatOptions(formatOptions);
            return UnitFormatUtils.Format(doc.GetUnits(), SpecTypeId.Length, value, forEditing, options);
        }
    }
}
