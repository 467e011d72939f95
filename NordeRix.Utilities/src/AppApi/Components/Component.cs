using System.Xml.Serialization;

namespace Ac.AppApi.Components
{
    /// <summary>One add-in of a package, with its own parameters.</summary>
    public class Component
    {
        public Definition Definition { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        public Parameters Parameters { get; set; }
    }
}
