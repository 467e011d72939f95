using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace NordeRix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public interface IElementMeasurer<in T>
    {
        IEnumerable<Dimension> Measure(T item);
    }
}
