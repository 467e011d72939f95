using Autodesk.Revit.DB;

namespace NordeRix.ElementExtentions
{
    /// <summary>A parameter chosen by name for a list or an export; XML-serializable.</summary>
    public class ParameterInfo
    {
        public ParameterInfo()
        {
        }

        public ParameterInfo(string name, StorageType storageType)
        {
            Name = name;
            StorageType = storageType;
        }

        /// <summary>An entry that is no parameter of the elements, known by its key; its values come from the caller.</summary>
        public ParameterInfo(string name, StorageType storageType, string key) : this(name, storageType)
        {
            Uid = key;
            Virtual = true;
        }

        public string Name { get; set; }
        public StorageType StorageType { get; set; }
        public string Uid { get; set; }

        /// <summary>True for an entry that stands for no parameter of an element.</summary>
        public bool Virtual { get; set; }
    }
}
