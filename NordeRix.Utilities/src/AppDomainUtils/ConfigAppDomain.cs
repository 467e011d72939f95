using System;
using Ac.AppApi.Components;

namespace NordeRix.Utilities.AppDomainUtils
{
    /// <summary>
    /// The settings the maker's add-ins share in the host's application domain: the language, the
    /// product, the running component and each component's help address.
    /// </summary>
    public static class ConfigAppDomain
    {
        private const string LanguageKey = "NordeRix.Language";
        private const string HelpAdressKey = "NordeRix.HelpAdress.";

        /// <summary>The language set in the application domain, else the given one.</summary>
        public static string GetDesiredLanguage(string defaultLanguage)
        {
            return AppDomain.CurrentDomain.GetData(LanguageKey) as string ?? defaultLanguage;
        }

        /// <summary>
        /// Stores the language and the product; with a component, its help address too, which
        /// GetHelpAdress gives back for that component.
        /// </summary>
        public static void InitAppDomain(string language, string product, string subProduct, string helpAdress, string componentDisplayName = null)
        {
            AppDomain.CurrentDomain.SetData(LanguageKey, language);
            AppDomain.CurrentDomain.SetData("NordeRix.Product", product);
            AppDomain.CurrentDomain.SetData("NordeRix.SubProduct", subProduct);
            if (componentDisplayName != null)
            {
                AppDomain.CurrentDomain.SetData(HelpAdressKey + componentDisplayName, helpAdress);
            }
        }

        public static void SetComponentName(string componentName)
        {
            AppDomain.CurrentDomain.SetData("NordeRix.ComponentName", componentName);
        }

        /// <summary>The help address stored for the component, or null.</summary>
        public static string GetHelpAdress(Component component)
        {
            return AppDomain.CurrentDomain.GetData(HelpAdressKey + component.DisplayName) as string;
        }
    }
}
