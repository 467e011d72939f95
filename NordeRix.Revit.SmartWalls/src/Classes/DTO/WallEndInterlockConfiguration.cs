namespace NordeRix.Revit.SmartWalls.Classes.DTO {

    using NordeRix.Repository.Configuration;

    using System;

    /// <summary>
    /// The Wall End Interlock Configuration.
    /// </summary>
    public class WallEndInterlockConfiguration : IXmlConfiguration {

        /// <summary>
        /// Gets the ConfigurationName.
        /// </summary>
        public string ConfigurationName { get; set; }

        /// <summary>
        /// Gets the GUID (Global Unique Identifier) for the configuration.
        /// </summary>
        public String GUID { get; set; }

        /// <summary>
        /// Gets a value indicating whether the configuration is predefined.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is pedefined config; otherwise, <c>false</c>.
        /// </value>
        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Gets the interlock settings.
        /// </summary>
        public EndInterlockSettings InterlockSettings { get; set; }

        /// <summary>
        /// Parameterless constructor kept so the configuration can be created empty and filled
        /// through its setters.
        /// </summary>
        public WallEndInterlockConfiguration() {
        }
    }
}
