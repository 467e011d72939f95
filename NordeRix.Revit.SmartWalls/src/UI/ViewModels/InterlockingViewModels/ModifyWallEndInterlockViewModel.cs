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
            DocH = docH;
            _currentConfig = config;
            OkCommand = new DelegateCommand(Ok);
        }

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
            get { return DocH.ToDisplayLength(Settings?.TopToothHeight ?? 0); }
            set { Settings.TopToothHeight = DocH.ToInternalLength(value); OnPropertyChanged(); }
        }

        public double TopToothLength
        {
            get { return DocH.ToDisplayLength(Settings?.TopToothLength ?? 0); }
            set { Settings.TopToothLength = DocH.ToInternalLength(value); OnPropertyChanged(); }
        }

        public double HorizontalGap
        {
            get { return DocH.ToDisplayLength(Settings?.HorizontalGap ?? 0); }
            set { Settings.HorizontalGap = DocH.ToInternalLength(value); OnPropertyChanged(); }
        }

        public double VerticalGap
        {
            get { return DocH.ToDisplayLength(Settings?.VerticalGap ?? 0); }
            set { Settings.VerticalGap = DocH.ToInternalLength(value); OnPropertyChanged(); }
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

        private void Ok()
        {
            CloseView(true);
        }
    }
}
