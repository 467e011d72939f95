using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static partial class ElementExtensions
    {
        public static Level GetLevel(this Element element) => element.Document.GetElement(element.LevelId) as Level;

        public static Parameter GetParameter(this Element element, BuiltInParameter parameter) => element.get_Parameter(parameter);

        /// <summary>A yes/no parameter: false when the element doesn't have it.</summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element element, BuiltInParameter parameter) =>
            element.GetParameterValueAsBooleanNullable(parameter) ?? false;

        /// <summary>A yes/no parameter: null when the element doesn't have it or it has no value.</summary>
        public static bool? GetParameterValueAsBooleanNullable(this Element element, BuiltInParameter parameter)
        {
            Parameter p = element.get_Parameter(parameter);
            return p != null && p.HasValue ? p.AsInteger() == 1 : (bool?)null;
        }

        /// <summary>0 when the element doesn't have the parameter.</summary>
        public static int GetParameterValueAsInteger(this Element element, BuiltInParameter parameter) =>
            element.get_Parameter(parameter)?.AsInteger() ?? 0;

        /// <summary>False when the element doesn't have the parameter or refuses the value.</summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter parameter, int value) =>
            element.get_Parameter(parameter)?.Set(value) ?? false;

        public static IEnumerable<Parameter> ParametersSet(this Element element) => element.Parameters;

        public static Element GetSuperComponentFromElement(this FamilyInstance instance) => instance.SuperComponent;

        /// <summary>The document's elements whose host, as getHost finds it, is this element.</summary>
        public static IEnumerable<Element> GetHostedElements(this Element host, Func<Element, Element> getHost) =>
            new FilteredElementCollector(host.Document).WhereElementIsNotElementType().Where(e => getHost(e)?.Id == host.Id).ToList();
    }
}
