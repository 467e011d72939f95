using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.Repository.Data.Factory.Interfaces;

namespace NordeRix.BimCore.Services.Parameters.ParameterValues
{
    /// <summary>Readers of a parameter's stored value by storage type.</summary>
    public class ParameterValueProviderFactory : IFactory<IValueProvider<Parameter, object>, StorageType>
    {
        public IValueProvider<Parameter, object> Construct(StorageType storageType) => new ParameterValueProvider(storageType);

        private class ParameterValueProvider : IValueProvider<Parameter, object>
        {
            private readonly StorageType _storageType;

            public ParameterValueProvider(StorageType storageType)
            {
                _storageType = storageType;
            }

            /// <summary>A double, an int, a string or an element id; null for a parameter without storage.</summary>
            public object Provide(Parameter parameter)
            {
                switch (_storageType)
                {
                    case StorageType.Double:
                        return parameter.AsDouble();
                    case StorageType.Integer:
                        return parameter.AsInteger();
                    case StorageType.String:
                        return parameter.AsString();
                    case StorageType.ElementId:
                        return parameter.AsElementId();
                    default:
                        return null;
                }
            }
        }
    }
}
