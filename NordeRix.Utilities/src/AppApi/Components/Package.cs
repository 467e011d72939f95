using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Ac.AppApi.Components
{
    /// <summary>
    /// A package as its definition file describes it: its versions, the host versions it
    /// supports, its parameters and its components.
    /// </summary>
    public class Package
    {
        /// <summary>The name of the definition file that ships beside the package's add-in.</summary>
        public const string DefinitionFileName = "PackageDefinition.xml";

        public Definition Definition { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public int VersionMinor { get; set; }

        [XmlAttribute]
        public int VersionBuild { get; set; }

        /// <summary>The host versions the package runs in, separated by spaces.</summary>
        [XmlAttribute]
        public string HostVersions { get; set; }

        public Parameters Parameters { get; set; }

        public List<Component> Components { get; set; }

        public static Package Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (Package)new XmlSerializer(typeof(Package)).Deserialize(stream);
            }
        }
    }
}
