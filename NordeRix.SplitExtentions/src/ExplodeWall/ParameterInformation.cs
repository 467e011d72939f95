using Autodesk.Revit.DB;
using NordeRix.BimCore.Services.Parameters.ParameterValues;

namespace NordeRix.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// The value of one parameter of an element, kept so it can be written to another element.
    /// </summary>
    public class ParameterInformation
    {
        public Definition definition;
        private readonly StorageType _storageType;
        private readonly object _value;

        public ParameterInformation(Parameter parameter)
        {
            definition = parameter.Definition;
            _storageType = parameter.StorageType;
            _value = new ParameterValueProviderFactory().Construct(_storageType).Provide(parameter);
        }

        /// <summary>
        /// Only writable parameters that hold a value can be copied.
        /// </summary>
        public static bool IsValidParameterForCopying(Parameter parameter) =>
            parameter != null && !parameter.IsReadOnly && parameter.StorageType != StorageType.None && parameter.HasValue;

        /// <summary>
        /// Writes the value into the element's parameter of the same definition, when it is there
        /// and writable.
        /// </summary>
        public void RestoreParameter(Element element)
        {
            Parameter parameter = definition is InternalDefinition internalDefinition && internalDefinition.BuiltInParameter != BuiltInParameter.INVALID
                ? element.get_Parameter(internalDefinition.BuiltInParameter)
                : element.LookupParameter(definition.Name);
            if (parameter == null || parameter.IsReadOnly || parameter.StorageType != _storageType)
            {
                return;
            }
            switch (_storageType)
            {
                case StorageType.Double:
                    parameter.Set((double)_value);
                    break;
                case StorageType.Integer:
                    parameter.Set((int)_value);
                    break;
                case StorageType.ElementId:
                    parameter.Set((ElementId)_value);
                    break;
                case StorageType.String:
                    parameter.Set((string)_value);
                    break;
            }
        }

        /// <summary>
        /// A wall piece that is not a rectangle takes its levels, offsets and height from its
        /// profile, so those are left to it.
        /// </summary>
        public void RestoreParameterSplitWall(Element element, bool isRectangle)
        {
            if (!isRectangle && definition is InternalDefinition internalDefinition && IsWallConstraint(internalDefinition.BuiltInParameter))
            {
                return;
            }
            RestoreParameter(element);
        }

        private static bool IsWallConstraint(BuiltInParameter parameter) =>
            parameter == BuiltInParameter.WALL_BASE_CONSTRAINT || parameter == BuiltInParameter.WALL_BASE_OFFSET ||
            parameter == BuiltInParameter.WALL_HEIGHT_TYPE || parameter == BuiltInParameter.WALL_TOP_OFFSET ||
            parameter == BuiltInParameter.WALL_USER_HEIGHT_PARAM;
    }
}
