/*
 * Builds a description attribute's text on each read by looking up the key stored in the base
 * attribute through Localization.GetString, with a default value passed along, then wrapping the
 * result in a prefix and postfix.
 */
using System.Resources;

using Ac.Mui;

namespace NordeRix.SplitExtentions.HelperClasses
{
    public class LocalizedAttributeSplitExtensions : System.ComponentModel.DescriptionAttribute
    {
        private string _defaultValue;
        private string _postfix;
        private string _prefix;

        public LocalizedAttributeSplitExtensions(string displayNameKey, string defaultValue, string prefix, string postfix) : base(displayNameKey)
        {
            _defaultValue = defaultValue;
            _prefix = prefix;
            _postfix = postfix;
        }
        /// <summary>
        /// Empty prefix and postfix leave only the looked-up text.
        /// </summary>
        public LocalizedAttributeSplitExtensions(string displayNameKey, string defaultValue) : this(displayNameKey, defaultValue, "", "") { }

        /// <summary>
        /// DescriptionValue holds the key given to the base constructor.
        /// </summary>
        public override string Description => _prefix + Localization.GetString(DescriptionValue, _defaultValue) + _postfix;


    }
}
