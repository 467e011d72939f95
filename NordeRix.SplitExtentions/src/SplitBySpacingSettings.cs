using NordeRix.Repository.Configuration;
using NordeRix.SplitExtentions.Enums;

namespace NordeRix.SplitExtentions
{
    /// <summary>
    /// A named layout of split points by spacing: the layout, the spacing, the maximal spacing and
    /// the offset of the first point; lengths in feet.
    /// </summary>
    public class SplitBySpacingSettings : IXmlConfiguration
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public SpacingType Layout { get; set; } = SpacingType.ByLeftSide;

        public double Spacing { get; set; }

        public double MaxSpacing { get; set; }

        public double Offset { get; set; }
    }
}
