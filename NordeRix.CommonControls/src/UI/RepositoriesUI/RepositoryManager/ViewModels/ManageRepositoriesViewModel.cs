using System.Collections.ObjectModel;
using System.Windows.Input;
using NordeRix.Repository.Configuration;
using NordeRix.Utilities.SerializationUtils;
using NordeRix.Wpf.Extensions.Base;
using Prism.Commands;

namespace NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// Picks, adds, renames and deletes the named configurations of the repository, as
    /// ManageRepositoriesHorizontalOptionsView shows them. Predefined configurations are not
    /// edited: add a copy. OK saves the chosen configuration as the current one.
    /// </summary>
    public class ManageRepositoriesViewModel<T> : ViewModelBase where T : class, IXmlConfiguration
    {
        private readonly RepositoryManager<T> _repositoryManager;
        private T _currentConfig;

        public ManageRepositoriesViewModel(RepositoryManager<T> repositoryManager)
        {
            _repositoryManager = repositoryManager;
            Configurations = new ObservableCollection<T>(repositoryManager.Configurations);
            _currentConfig = repositoryManager.CurrentConfiguration;
            AddCommand = new DelegateCommand(() => Add(NewConfigurationName));
            RenameCommand = new DelegateCommand(() => Rename(NewConfigurationName));
            DeleteCommand = new DelegateCommand(Delete);
            OkCommand = new DelegateCommand(Ok);
        }

        public ObservableCollection<T> Configurations { get; }

        /// <summary>The chosen configuration; choosing another tells the view that all it shows changed.</summary>
        public T CurrentConfig
        {
            get { return _currentConfig; }
            set
            {
                _currentConfig = value;
                OnCurrentConfigChanged();
            }
        }

        public bool IsEditable => _currentConfig != null && !_currentConfig.IsPedefinedConfig;

        /// <summary>The name that Add and Rename give.</summary>
        public string NewConfigurationName { get; set; }

        public ICommand AddCommand { get; }

        public ICommand RenameCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand OkCommand { get; }

        /// <summary>Adds a copy of the chosen configuration under the name and chooses it.</summary>
        public void Add(string name)
        {
            T configuration = _currentConfig.CloneObjectByXmlSerialization();
            configuration.ConfigurationName = name;
            configuration.GUID = null;
            configuration.IsPedefinedConfig = false;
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
            T configuration = _currentConfig;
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

        protected virtual void OnCurrentConfigChanged()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
