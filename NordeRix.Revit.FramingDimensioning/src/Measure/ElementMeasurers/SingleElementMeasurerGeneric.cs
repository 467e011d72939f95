/*
 * Builds dimensions for a single Revit element according to one measurement rule. Each Measure
 * call creates a new ElementMeasurerGeneric from the container's UI document, tied to the stored
 * view when there is one. It then sets the measurer's dimension type from the repository, looked
 * up by the rule's dimension type id, and returns the result of MeasureElement.
 */
using NordeRix.BimCore;
using NordeRix.Common.Checkers;
using NordeRix.ElementExtentions;
using NordeRix.Revit.FramingDimensioning.BusinessLogic.Model.Extensions;
using NordeRix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using NordeRix.Revit.FramingDimensioning.Common.Dimension;
using NordeRix.Revit.FramingDimensioning.DataAccess.Repositories;
using NordeRix.Revit.FramingDimensioning.DataAccess.Repositories.Interfaces;
using NordeRix.Revit.FramingDimensioning.Resources;
using Autodesk.Revit.DB;
using System.Collections.Generic;
namespace NordeRix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Классический отмеритель одного элемента 
    /// т.е. стоим размер сверлений для одного элемента методом derive
    /// </summary>
    public class SingleElementMeasurerGeneric : IElementMeasurer<Element>
    {
        private DocumentContainer _docH;
        private ElementMeasureRule _measurementRule;
        private DimensionTypesRepository _dimensionTypeProvider;
        /// <summary>
        /// May be null; the measurer is then built without a view provider, and null is passed to
        /// MeasureElement.
        /// </summary>
        private View _view;
        #region ctor
        public SingleElementMeasurerGeneric(DocumentContainer docH,
                                            ElementMeasureRule rule,
                                            DimensionTypesRepository dimensionTypeProvider,
                                            View view)
        {
            _docH = docH;
            _measurementRule = rule;
            _dimensionTypeProvider = dimensionTypeProvider;
            _view = view;
        }

        #endregion
        public IEnumerable<Dimension> Measure(Element item)
        {
            // Stays null when item is null, so callers get null rather than an empty sequence.
            IList<Dimension> currentDims = null;
            if(item != null)
            {
                ElementMeasurerGeneric measurer = null;
                if(_view != null)
                {
                    measurer = new ElementMeasurerGeneric(_docH.UiDoc, new NordeRix.Common.ValueProviders.Implementations.QuickProvider<View>(_view));
                }
                else
                {
                    measurer = new ElementMeasurerGeneric(_docH.UiDoc);
                }
                // The measurer is new on every call, so its dimension type is set here before
                // measuring.
                measurer.Dimensioner.DimensionType = _dimensionTypeProvider.GetDimensionType(_measurementRule.DimensionType.Id);
                currentDims = measurer.MeasureElement(item, _measurementRule, _view);
            }
            return currentDims;
        }
    }
}
