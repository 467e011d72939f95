using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.Wpf.Extensions.Base;

namespace NordeRix.Revit.SmartWalls.UI.ViewModels
{
    /// <summary>
    /// Lists the datum planes of the given categories that cross the walls. The view closes with
    /// CloseView(true): with VmResult Select the caller asks for a pick in the model, otherwise it
    /// takes the ticked items.
    /// </summary>
    public class HorizontalPlanesSelectionViewModel : ViewModelBase
    {
        public HorizontalPlanesSelectionViewModel(DocumentContainer docH, List<BuiltInCategory> categories,
            List<HorizontalPlaneViewModel> availableItems)
        {
            AvailableItems = new ObservableCollection<HorizontalPlaneViewModel>(availableItems);
        }

        public ObservableCollection<HorizontalPlaneViewModel> AvailableItems { get; }
    }
}
