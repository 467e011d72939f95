using Autodesk.Revit.DB;

namespace NordeRix.ElementExtentions
{
    /// <summary>A parameter chosen by name for a list or an export; XML-serializable.</summary>
    public partial class ParameterInfo
    {
        public ParameterInfo()
        {
        }

        public ParameterInfo(string name, StorageType storageType)
        {
            Name = name;
            StorageType = storageType;
        }

        public string Name { get; set; }
        public StorageType StorageType { get; set; }
        public string Uid { get; set; }

        /// <summary>True for an entry that stands for no parameter of an element.</summary>
        public bool Virtual { get; set; }
    }
}
