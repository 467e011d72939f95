using System.Collections.Generic;
using System.IO;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.Repository.Configuration;
using NordeRix.Repository.Data.Factory.Interfaces;
using NordeRix.Utilities.AppDomainUtils;
using Prism.Events;

namespace NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager
{
    /// <summary>
    /// Opens a store of configurations: the folder under the application data, the store name a
    /// subfolder of it.
    /// </summary>
    public class RepositoryManagerFactory<T> where T : class, IXmlConfiguration
    {
        public RepositoryManager<T> ConstructRepositoryManager(IEventAggregator eventAggregator, string folderName, string storeName, IFactory<List<T>> predefined)
        {
            return new RepositoryManager<T>(eventAggregator, Path.Combine(ApplicationData.FolderPath, folderName, storeName), predefined);
        }

        public T GetCurrentConfig(string folderName, string storeName, IFactory<List<T>> predefined)
        {
            return ConstructRepositoryManager(null, folderName, storeName, predefined).CurrentConfiguration;
        }
    }
}
