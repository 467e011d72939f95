using System.Collections.Generic;
using NordeRix.Repository.Configuration;

namespace NordeRix.SplitExtentions
{
    /// <summary>A named set of the heights at which walls are split around doors.</summary>
    public class AroundDoorSplitSettings : IXmlConfiguration
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public List<AroundDoorSplitSettingsItem> Items { get; set; } = new List<AroundDoorSplitSettingsItem>();
    }

    /// <summary>For doors up to the height To, the least wall height kept above them; in feet.</summary>
    public class AroundDoorSplitSettingsItem
    {
        public double To { get; set; }

        public double MinHeightAbove { get; set; }
    }
}
