using Autodesk.Revit.DB;
using NordeRix.BimCore.Enums;

namespace NordeRix.BimCore.Models.Parameters
{
    /// <summary>A parameter known by uid and name, with where its value comes from.</summary>
    public partial class ParamInfo
    {
        public ParamInfo()
        {
        }

        public ParamInfo(string uid, string name)
        {
            Uid = uid;
            Name = name;
        }

        public string Uid { get; set; }
        public string Name { get; set; }
        public ParameterSource Source { get; set; }
        public StorageType ParamStorageType { get; set; }
        public bool IsReadOnly { get; set; }
    }
}
