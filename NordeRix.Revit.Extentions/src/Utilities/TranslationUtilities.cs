using Ac.Mui;

namespace NordeRix.Revit.Extentions.Utilities
{
    public static class TranslationUtilities
    {
        /// <summary>The text of the key in the current language, or the default.</summary>
        public static string GetText(string key, string defaultValue) => Localization.GetString(key, defaultValue);
    }
}
