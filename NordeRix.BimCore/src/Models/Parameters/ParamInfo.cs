using System.Collections.Generic;
using Autodesk.Revit.DB;
using NordeRix.BimCore.Enums;
using NordeRix.BimCore.Services.Parameters.ParameterValues;
using NordeRix.Common.ValueProviders.Interfaces;

namespace NordeRix.BimCore.Models.Parameters
{
    /// <summary>
    /// A parameter known by uid and name, with where its value comes from; reads and writes the
    /// parameter's value on any element that has it.
    /// </summary>
    public class ParamInfo
    {
        public ParamInfo()
        {
        }

        public ParamInfo(string uid, string name)
        {
            Uid = uid;
            Name = name;
        }

        public string Uid { get; set; }
        public string Name { get; set; }
        public ParameterSource Source { get; set; }
        public StorageType ParamStorageType { get; set; }
        public bool IsReadOnly { get; set; }

        public BuiltInParameter BiP { get; set; } = BuiltInParameter.INVALID;
        public IValueProvider<Parameter, object> ValueProvider { get; set; }
        public IEqualityComparer<object> ValueComparer { get; set; }

        /// <summary>The element's value of the parameter, an id given as its element.</summary>
        public dynamic this[Element element]
        {
            get => this[element, true];
            set => this[element, false] = (object)value;
        }

        /// <summary>
        /// The element's value of the parameter, null when it has none; with resolveElements an
        /// id is given as its element. A value is written only when it differs; an element or
        /// null may be written to an id parameter.
        /// </summary>
        public dynamic this[Element element, bool resolveElements]
        {
            get
            {
                Parameter parameter = FindParameter(element);
                if (parameter == null)
                {
                    return null;
                }
                object value = (ValueProvider ?? new ParameterValueProviderFactory().Construct(parameter.StorageType)).Provide(parameter);
                return resolveElements && value is ElementId id ? element.Document.GetElement(id) : value;
            }
            set
            {
                Parameter parameter = FindParameter(element);
                if (parameter == null)
                {
                    return;
                }
                object newValue = value;
                if (parameter.StorageType == StorageType.ElementId)
                {
                    newValue = newValue is Element e ? e.Id : newValue ?? ElementId.InvalidElementId;
                }
                object current = this[element, false];
                if ((ValueComparer ?? new ParameterValueEqaulityComparerFactory().Construct(parameter.StorageType)).Equals(current, newValue))
                {
                    return;
                }
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        parameter.Set(System.Convert.ToDouble(newValue));
                        break;
                    case StorageType.Integer:
                        parameter.Set(System.Convert.ToInt32(newValue));
                        break;
                    case StorageType.ElementId:
                        parameter.Set((ElementId)newValue);
                        break;
                    default:
                        parameter.Set(newValue?.ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// As this[element, resolveElements], with the document regenerated first when
        /// regenerateBefore is set, and after a write when regenerateAfter is set.
        /// </summary>
        public dynamic this[Element element, bool resolveElements, bool regenerateBefore, bool regenerateAfter]
        {
            get
            {
                if (regenerateBefore)
                {
                    element.Document.Regenerate();
                }
                return this[element, resolveElements];
            }
            set
            {
                if (regenerateBefore)
                {
                    element.Document.Regenerate();
                }
                this[element, resolveElements] = (object)value;
                if (regenerateAfter)
                {
                    element.Document.Regenerate();
                }
            }
        }

        /// <summary>The parameter on the element, or on its type for a type parameter: by built-in id, else by name.</summary>
        private Parameter FindParameter(Element element)
        {
            Element owner = Source == ParameterSource.Type ? element.Document.GetElement(element.GetTypeId()) : element;
            return BiP != BuiltInParameter.INVALID ? owner?.get_Parameter(BiP) : owner?.LookupParameter(Name);
        }
    }
}
