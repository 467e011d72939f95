/*
 * Markup extension that turns a key into a localized string through Localization.GetString and
 * appends a postfix. Key and default value come from either the constructor or the properties; the
 * postfix is only set through its property.
 */
using Ac.Mui;
using System;
using System.Windows.Markup;


namespace NordeRix.Revit.SmartWalls.UI.Converters
{
    public class MuiTranslateExtension : MarkupExtension
    {
        private string _key;
        private string _defaultValue;
        [ConstructorArgument("defaultValue")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Starts empty so ProvideValue can always concatenate; for example, a key resolving to
        /// "Height" with postfix ":" yields "Height:".
        /// </summary>
        private string _postfix = "";

        public MuiTranslateExtension() { }

        public MuiTranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }
        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        [ConstructorArgument("postfix")]
        public string Postfix
        {
            get { return _postfix; }
            set { _postfix = value; }
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null default selects the one-argument GetString overload instead of passing null
            // as the fallback.
            if (_defaultValue != null)
            {
                return Localization.GetString(_key, _defaultValue) + _postfix;
            }
            else
            {
                return Localization.GetString(_key) + _postfix;
            }
        }
    }
}
