using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.DatumPlanesByElements;
using NordeRix.Wpf.Extensions.Base;

namespace NordeRix.Revit.SmartWalls.UI.ViewModels
{
    /// <summary>
    /// One row of the horizontal planes list: the datum plane, its shown name and whether it is ticked.
    /// </summary>
    public class HorizontalPlaneViewModel : BindableBase
    {
        private string _name;
        private bool _isSelected;

        public HorizontalPlaneViewModel(HorizontalSplitDatumPlane value)
        {
            Value = value;
            _name = value?.E?.E?.Name;
        }

        public HorizontalSplitDatumPlane Value { get; }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }
    }
}
