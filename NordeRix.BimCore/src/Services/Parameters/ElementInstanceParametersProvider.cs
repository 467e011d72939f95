using System.Collections.Generic;
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;

namespace NordeRix.BimCore.Services.Parameters
{
    /// <summary>The element's own parameters, not those of its type.</summary>
    public class ElementInstanceParametersProvider : IValueProvider<Element, IEnumerable<Parameter>>
    {
        public IEnumerable<Parameter> Provide(Element element) => element.Parameters;
    }
}
