using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    /// <summary>The ends of a location curve as the split code numbers them.</summary>
    public static class LocationCurveEnum
    {
        public const int Start = 0;
    }

    public static class ElementExtensions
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

        public static XYZ GetLocationPointPoint(this Element element) => (element.Location as LocationPoint)?.Point;

        public static void SetLocationPoint(this Element element, XYZ point)
        {
            if (element.Location is LocationPoint location)
            {
                location.Point = point;
            }
        }

        /// <summary>Moves the element; with regenerate set, the document is brought up to date after.</summary>
        public static void MoveElement(this Element element, XYZ translation, bool regenerate = false)
        {
            ElementTransformUtils.MoveElement(element.Document, element.Id, translation);
            if (regenerate)
            {
                element.Document.Regenerate();
            }
        }

        public static BoundingBoxXYZ Expand3(this BoundingBoxXYZ box, double distance)
        {
            XYZ offset = new XYZ(distance, distance, distance);
            box.Min -= offset;
            box.Max += offset;
            return box;
        }

        public static Outline GetOutline(this BoundingBoxXYZ box) => new Outline(box.Min, box.Max);

        /// <summary>A text parameter's value; the default when the parameter is missing or empty.</summary>
        public static string GetParameterValueAsStringNotNullable(this Parameter parameter, string defaultValue = "")
        {
            string value = parameter?.AsString();
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }

    public static class BeamUtils
    {
        /// <summary>True when the cutter may cut the host with a void: the host takes void cuts and the cutter is a family instance.</summary>
        public static bool CanCutVoids(this Element host, Element cutter) =>
            InstanceVoidCutUtils.CanBeCutWithVoid(host) && cutter is FamilyInstance;
    }
}
