using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NordeRix.Repository.Configuration;
using NordeRix.Repository.Data.Factory.Interfaces;
using Prism.Events;

namespace NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// Named configurations kept as XML files in one store folder, one file a configuration, with
    /// the predefined ones from the factory first; the current configuration is remembered by its
    /// GUID in the store.
    /// </summary>
    public class RepositoryManager<T> where T : class, IXmlConfiguration
    {
        public static string DefaultConfigurationName = "Default Configuration";

        /// <summary>The GUID of a configuration that is never written to the store.</summary>
        public static string NonSavableConfigurationGuid = "00000000-0000-0000-0000-000000000000";

        private const string CurrentFileName = "Current.txt";
        private readonly string _storePath;

        public RepositoryManager(IEventAggregator eventAggregator, string storePath, IFactory<List<T>> predefined)
        {
            EventAggregator = eventAggregator;
            _storePath = storePath;
            Configurations = predefined.Construct();
            if (Directory.Exists(storePath))
            {
                foreach (string file in Directory.GetFiles(storePath, "*.xml").OrderBy(f => f))
                {
                    if (Read(file) is T stored && !Configurations.Any(c => c.GUID == stored.GUID))
                    {
                        Configurations.Add(stored);
                    }
                }
            }
            string currentPath = Path.Combine(storePath, CurrentFileName);
            string currentGuid = File.Exists(currentPath) ? File.ReadAllText(currentPath).Trim() : null;
            CurrentConfiguration = Configurations.FirstOrDefault(c => c.GUID == currentGuid) ?? Configurations.FirstOrDefault();
        }

        public IEventAggregator EventAggregator { get; }

        public List<T> Configurations { get; }

        public T CurrentConfiguration { get; private set; }

        /// <summary>Writes a configuration to the store, unless it is predefined or non-savable.</summary>
        public void Save(T configuration)
        {
            if (string.IsNullOrEmpty(configuration.GUID))
            {
                configuration.GUID = Guid.NewGuid().ToString().ToUpperInvariant();
            }
            if (!Configurations.Contains(configuration))
            {
                Configurations.Add(configuration);
            }
            if (configuration.IsPedefinedConfig || configuration.GUID == NonSavableConfigurationGuid)
            {
                return;
            }
            Directory.CreateDirectory(_storePath);
            using (var stream = File.Create(Path.Combine(_storePath, configuration.GUID + ".xml")))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, configuration);
            }
        }

        public void Delete(T configuration)
        {
            if (configuration.IsPedefinedConfig)
            {
                return;
            }
            Configurations.Remove(configuration);
            File.Delete(Path.Combine(_storePath, configuration.GUID + ".xml"));
            if (CurrentConfiguration == configuration)
            {
                SetCurrent(Configurations.FirstOrDefault());
            }
        }

        public void SetCurrent(T configuration)
        {
            CurrentConfiguration = configuration;
            Directory.CreateDirectory(_storePath);
            File.WriteAllText(Path.Combine(_storePath, CurrentFileName), configuration?.GUID ?? string.Empty);
        }

        private static object Read(string file)
        {
            try
            {
                using (var stream = File.OpenRead(file))
                {
                    return new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
