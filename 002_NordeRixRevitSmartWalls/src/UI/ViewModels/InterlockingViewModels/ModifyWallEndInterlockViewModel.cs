using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Wpf.Extensions.Base;
using Prism.Commands;
using Prism.Events;
using System.Windows.Input;

namespace NordeRix.Revit.SmartWalls.UI.ViewModels.InterlockingViewModels
{
    /// <summary>
    /// Edits the tooth sizes, gaps and type of CurrentConfig. The lengths are shown in the
    /// document's length units and stored in internal units (feet). OK closes with true.
    /// </summary>
    public class ModifyWallEndInterlockViewModel : ViewModelBase
    {
        private WallEndInterlockConfiguration _currentConfig;

        public ModifyWallEndInterlockViewModel(IEventAggregator eventAggregator, DocumentContainer docH, WallEndInterlockConfiguration config)
        {
            EventAggregator = eventAggregator;
            DocH = docH;
            _currentConfig = config;
            OkCommand = new DelegateCommand(Ok);
        }

        public IEventAggregator EventAggregator { get; }

        public DocumentContainer DocH { get; }

        public ICommand OkCommand { get; }

        public WallEndInterlockConfiguration CurrentConfig
        {
            get { return _currentConfig; }
            set
            {
                _currentConfig = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TopToothHeight));
                OnPropertyChanged(nameof(TopToothLength));
                OnPropertyChanged(nameof(HorizontalGap));
                OnPropertyChanged(nameof(VerticalGap));
                OnPropertyChanged(nameof(IsEqual));
            }
        }

        public double TopToothHeight
        {
            get { return ToDisplay(Settings?.TopToothHeight ?? 0); }
            set { Settings.TopToothHeight = ToInternal(value); OnPropertyChanged(); }
        }

        public double TopToothLength
        {
            get { return ToDisplay(Settings?.TopToothLength ?? 0); }
            set { Settings.TopToothLength = ToInternal(value); OnPropertyChanged(); }
        }

        public double HorizontalGap
        {
            get { return ToDisplay(Settings?.HorizontalGap ?? 0); }
            set { Settings.HorizontalGap = ToInternal(value); OnPropertyChanged(); }
        }

        public double VerticalGap
        {
            get { return ToDisplay(Settings?.VerticalGap ?? 0); }
            set { Settings.VerticalGap = ToInternal(value); OnPropertyChanged(); }
        }

        /// <summary>
        /// Bound to checkBoxEqualH: the teeth are of equal height (InterlockType.Equal).
        /// </summary>
        public bool IsEqual
        {
            get { return Settings?.Type == InterlockType.Equal; }
            set { Settings.Type = value ? InterlockType.Equal : InterlockType.Calculated; OnPropertyChanged(); }
        }

        private EndInterlockSettings Settings => _currentConfig?.InterlockSettings;

        protected virtual void Ok()
        {
            CloseView(true);
        }

        private ForgeTypeId LengthUnit => DocH.Doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();

        private double ToDisplay(double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, LengthUnit);
        }

        private double ToInternal(double value)
        {
            return UnitUtils.ConvertToInternalUnits(value, LengthUnit);
        }
    }
}
