using Autodesk.Revit.DB;

namespace NordeRix.ElementExtentions
{
    public partial class ParameterInfo
    {
        /// <summary>An entry that is no parameter of the elements, known by its key; its values come from the caller.</summary>
        public ParameterInfo(string name, StorageType storageType, string key) : this(name, storageType)
        {
            Uid = key;
            Virtual = true;
        }
    }
}
