using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static partial class ElementExtensions
    {
        /// <summary>A text parameter's value; the default when the parameter is missing or empty.</summary>
        public static string GetParameterValueAsStringNotNullable(this Parameter parameter, string defaultValue = "")
        {
            string value = parameter?.AsString();
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
