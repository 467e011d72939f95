using System.Collections.Generic;
using NordeRix.Repository.Configuration;

namespace NordeRix.SplitExtentions
{
    /// <summary>
    /// A stored configuration for splitting walls around doors: one item per door width band.
    /// </summary>
    public class AroundDoorSplitSettings : IXmlConfiguration
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Bands ordered by To; a door takes the first band whose To is not below its width.
        /// </summary>
        public List<AroundDoorSplitSettingsItem> Items { get; set; } = new List<AroundDoorSplitSettingsItem>();
    }

    /// <summary>
    /// Doors up to To wide are split around; the wall above the door is cut off only when it is at
    /// least MinHeightAbove high. Lengths in feet.
    /// </summary>
    public class AroundDoorSplitSettingsItem
    {
        public double To { get; set; }

        public double MinHeightAbove { get; set; }
    }
}
