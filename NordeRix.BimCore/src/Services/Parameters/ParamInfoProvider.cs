using Autodesk.Revit.DB;
using NordeRix.BimCore.Enums;
using NordeRix.BimCore.Models.Parameters;
using NordeRix.BimCore.Services.Parameters.ParameterValues;
using NordeRix.Common.ValueProviders.Interfaces;

namespace NordeRix.BimCore.Services.Parameters
{
    public interface IParamInfoProvider : IValueProvider<ParamInfoProviderArgs, ParamInfo>
    {
    }

    public class ParamInfoProviderArgs
    {
        public ParamInfoProviderArgs(Parameter parameter)
        {
            Parameter = parameter;
        }

        public Parameter Parameter { get; }
    }

    /// <summary>Describes parameters of the document's elements, with the readers and comparers of their values.</summary>
    public class ParamInfoProvider : IParamInfoProvider
    {
        private readonly Document _doc;
        private readonly ParameterValueProviderFactory _valueProviderFactory;
        private readonly ParameterValueEqaulityComparerFactory _valueComparerFactory;

        public ParamInfoProvider(Document doc, ParameterValueProviderFactory valueProviderFactory, ParameterValueEqaulityComparerFactory valueComparerFactory)
        {
            _doc = doc;
            _valueProviderFactory = valueProviderFactory;
            _valueComparerFactory = valueComparerFactory;
        }

        /// <summary>Null for a parameter of an element of another document.</summary>
        public ParamInfo Provide(ParamInfoProviderArgs args)
        {
            Parameter parameter = args.Parameter;
            if (parameter.Element?.Document != _doc)
            {
                return null;
            }
            return new ParamInfo
            {
                Name = parameter.Definition.Name,
                BiP = (parameter.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID,
                Source = parameter.Element is ElementType ? ParameterSource.Type : ParameterSource.Instance,
                ParamStorageType = parameter.StorageType,
                IsReadOnly = parameter.IsReadOnly,
                ValueProvider = _valueProviderFactory.Construct(parameter.StorageType),
                ValueComparer = _valueComparerFactory.Construct(parameter.StorageType),
            };
        }
    }
}
