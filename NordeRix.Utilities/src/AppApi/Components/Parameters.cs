using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Ac.AppApi.Components
{
    public class Parameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    public class Parameters : List<Parameter>
    {
        /// <summary>The parameter's value, or null when the definition has no such parameter.</summary>
        public string GetValue(string name)
        {
            return this.FirstOrDefault(p => p.Name == name)?.Value;
        }
    }
}
