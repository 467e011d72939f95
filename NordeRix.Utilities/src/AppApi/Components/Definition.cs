using System.Xml.Serialization;

namespace Ac.AppApi.Components
{
    public class Definition
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int VersionMajor { get; set; }
    }
}
