using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.ElementExtentions;
using NordeRix.SplitExtentions.Enums;
using NordeRix.Wpf.Extensions.Base;
using Prism.Events;

namespace NordeRix.SplitExtentions.View.ViewModels
{
    /// <summary>
    /// Picks, adds, renames and deletes the named split-by-spacing configurations of the repository
    /// and edits the chosen one: its layout, and the spacing, maximal spacing and offset in the
    /// document's length units (stored in feet). Predefined configurations are not edited: add a
    /// copy. OK saves the chosen configuration as the current one.
    /// </summary>
    public class SplitBySpacingSettingViewModel : ViewModelBase
    {
        private readonly RepositoryManager<SplitBySpacingSettings> _repositoryManager;
        private SplitBySpacingSettings _currentConfig;

        public SplitBySpacingSettingViewModel(IEventAggregator eventAggregator, DocumentContainer docH, RepositoryManager<SplitBySpacingSettings> repositoryManager)
        {
            EventAggregator = eventAggregator;
            DocH = docH;
            _repositoryManager = repositoryManager;
            Configurations = new ObservableCollection<SplitBySpacingSettings>(repositoryManager.Configurations);
            _currentConfig = repositoryManager.CurrentConfiguration;
        }

        public IEventAggregator EventAggregator { get; }

        public DocumentContainer DocH { get; }

        public ObservableCollection<SplitBySpacingSettings> Configurations { get; }

        /// <summary>The layouts the horizontal split by spacing knows.</summary>
        public List<SpacingType> Layouts { get; } = new List<SpacingType>
        {
            SpacingType.ByLeftSide, SpacingType.ByRightSide, SpacingType.ByTwoSides, SpacingType.ByMiddleSection,
            SpacingType.BySpacingInMiddle, SpacingType.ByHalfSpace, SpacingType.ByMaximalSpacing,
        };

        public SplitBySpacingSettings CurrentConfig
        {
            get { return _currentConfig; }
            set
            {
                _currentConfig = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsEditable));
                OnPropertyChanged(nameof(Layout));
                OnPropertyChanged(nameof(Spacing));
                OnPropertyChanged(nameof(MaxSpacing));
                OnPropertyChanged(nameof(Offset));
            }
        }

        public bool IsEditable => _currentConfig != null && !_currentConfig.IsPedefinedConfig;

        public SpacingType Layout
        {
            get { return _currentConfig?.Layout ?? SpacingType.ByLeftSide; }
            set { _currentConfig.Layout = value; OnPropertyChanged(); }
        }

        public double Spacing
        {
            get { return DocH.ToDisplayLength(_currentConfig?.Spacing ?? 0); }
            set { _currentConfig.Spacing = DocH.ToInternalLength(value); OnPropertyChanged(); }
        }

        public double MaxSpacing
        {
            get { return DocH.ToDisplayLength(_currentConfig?.MaxSpacing ?? 0); }
            set { _currentConfig.MaxSpacing = DocH.ToInternalLength(value); OnPropertyChanged(); }
        }

        public double Offset
        {
            get { return DocH.ToDisplayLength(_currentConfig?.Offset ?? 0); }
            set { _currentConfig.Offset = DocH.ToInternalLength(value); OnPropertyChanged(); }
        }

        /// <summary>Adds a copy of the chosen configuration under the name and chooses it.</summary>
        public void Add(string name)
        {
            var configuration = new SplitBySpacingSettings
            {
                ConfigurationName = name,
                Layout = Layout,
                Spacing = _currentConfig?.Spacing ?? 0,
                MaxSpacing = _currentConfig?.MaxSpacing ?? 0,
                Offset = _currentConfig?.Offset ?? 0,
            };
            _repositoryManager.Save(configuration);
            Configurations.Add(configuration);
            CurrentConfig = configuration;
        }

        public void Rename(string name)
        {
            if (!IsEditable)
            {
                return;
            }
            _currentConfig.ConfigurationName = name;
            _repositoryManager.Save(_currentConfig);
            // Replacing the item makes the lists show the new name.
            SplitBySpacingSettings configuration = _currentConfig;
            Configurations[Configurations.IndexOf(configuration)] = configuration;
            CurrentConfig = configuration;
        }

        /// <summary>Deletes the chosen configuration and chooses the repository's current one.</summary>
        public void Delete()
        {
            if (!IsEditable)
            {
                return;
            }
            _repositoryManager.Delete(_currentConfig);
            Configurations.Remove(_currentConfig);
            CurrentConfig = _repositoryManager.CurrentConfiguration ?? (Configurations.Count > 0 ? Configurations[0] : null);
        }

        public void Ok()
        {
            _repositoryManager.Save(_currentConfig);
            _repositoryManager.SetCurrent(_currentConfig);
            VmResult = ViewModelResult.Ok;
            CloseView(true);
        }
    }
}
