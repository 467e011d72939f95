using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace NordeRix.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// Data of type T stored on elements through extensible storage: one string field holding T
    /// as XML.
    /// </summary>
    public class GeneralElementSchema<T> where T : class
    {
        private readonly Guid _guid;
        private readonly string _schemaName;
        private readonly string _documentation;
        private readonly string _fieldName;

        public GeneralElementSchema(Guid guid, string schemaName, string documentation, string fieldName)
        {
            _guid = guid;
            _schemaName = schemaName;
            _documentation = documentation;
            _fieldName = fieldName;
        }

        /// <summary>
        /// The schema of this GUID, built on first use.
        /// </summary>
        public Schema GetSchema()
        {
            Schema schema = Schema.Lookup(_guid);
            if (schema == null)
            {
                var builder = new SchemaBuilder(_guid);
                builder.SetSchemaName(_schemaName);
                builder.SetDocumentation(_documentation);
                builder.SetReadAccessLevel(AccessLevel.Public);
                builder.SetWriteAccessLevel(AccessLevel.Public);
                builder.AddSimpleField(_fieldName, typeof(string));
                schema = builder.Finish();
            }
            return schema;
        }

        /// <summary>
        /// The data stored on the element, or null when it holds none.
        /// </summary>
        public T GetInfo(Element element)
        {
            Entity entity = element.GetEntity(GetSchema());
            string xml = entity.IsValid() ? entity.Get<string>(_fieldName) : null;
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Stores the data on the element; needs an open transaction.
        /// </summary>
        public void SaveInfo(Element element, T info)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, info);
                var entity = new Entity(GetSchema());
                entity.Set(_fieldName, writer.ToString());
                element.SetEntity(entity);
            }
        }

        /// <summary>The element holds data of this schema.</summary>
        public bool HasInfo(Element element) => GetInfo(element) != null;
    }
}
