/*
 * Translates three known group names into the current UI language through Localization lookups; in
 * English the input comes back untouched, and any other name passes through unchanged.
 */
using Ac.Mui;

namespace NordeRix.Revit.Extentions.Common.Controls
{
    public class ListViewFieldsTranslation
    {
        public static string TranslateGroupField(string value) 
        {
            if (Localization.Language == "en")
            {
                return value;
            }
            else
            {
                //Groups
                if (value == "Identity Data")
                {
                    return Localization.GetString("labelIdentityData", "Identity Data.");
                }
                if (value == "Other")
                {
                    return Localization.GetString("labelOther", "Other.");
                }
                if (value == "Graphics")
                {
                    return Localization.GetString("labelGraphics", "Graphics.");
                }
            }
            // Reached for names other than the three matched ones, so "Dimensions" in a
            // non-English UI comes back as "Dimensions".
            return value;
        }
    }
}
