using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Ac.Mui
{
    /// <summary>
    /// Texts by key from the "*.MuiResource" resources embedded in an assembly, in the current
    /// Language; a key with no text gives the default, or the key itself.
    /// </summary>
    public static class Localization
    {
        private static readonly Dictionary<Assembly, List<ResourceManager>> ResourceManagers = new Dictionary<Assembly, List<ResourceManager>>();

        /// <summary>Two-letter language code, "en" by default.</summary>
        public static string Language { get; set; } = "en";

        /// <summary>When set, every lookup returns its key, so the keys can be read in the UI.</summary>
        public static bool DebugMode { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key) => GetString(Assembly.GetCallingAssembly(), key, key);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue) => GetString(Assembly.GetCallingAssembly(), key, defaultValue);

        /// <summary>The key's text used as a format string for the arguments.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, params object[] args) =>
            string.Format(GetString(Assembly.GetCallingAssembly(), key, key), args);

        public static string GetString(Assembly assembly, string key, string defaultValue)
        {
            if (DebugMode || string.IsNullOrEmpty(key))
            {
                return key;
            }
            CultureInfo culture = GetCulture();
            foreach (ResourceManager resourceManager in GetResourceManagers(assembly))
            {
                string text = resourceManager.GetString(key, culture);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
            return defaultValue;
        }

        /// <summary>Sets the text of the container and of every control in it whose name is a key.</summary>
        public static void SetControlsText(Control container)
        {
            Assembly assembly = container.GetType().Assembly;
            SetControlText(assembly, container);
        }

        private static void SetControlText(Assembly assembly, Control control)
        {
            if (!string.IsNullOrEmpty(control.Name))
            {
                control.Text = GetString(assembly, control.Name, control.Text);
            }
            foreach (Control child in control.Controls)
            {
                SetControlText(assembly, child);
            }
        }

        private static CultureInfo GetCulture()
        {
            try
            {
                return CultureInfo.GetCultureInfo(Language ?? "en");
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.InvariantCulture;
            }
        }

        private static List<ResourceManager> GetResourceManagers(Assembly assembly)
        {
            lock (ResourceManagers)
            {
                if (!ResourceManagers.TryGetValue(assembly, out List<ResourceManager> managers))
                {
                    const string suffix = ".resources";
                    managers = assembly.GetManifestResourceNames()
                        .Where(name => name.EndsWith("MuiResource" + suffix))
                        .Select(name => new ResourceManager(name.Substring(0, name.Length - suffix.Length), assembly))
                        .ToList();
                    ResourceManagers[assembly] = managers;
                }
                return managers;
            }
        }
    }
}
