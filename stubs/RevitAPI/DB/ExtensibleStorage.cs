// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB.ExtensibleStorage): not Autodesk code. A
// plain, working replacement so the project's code can run without Revit; see README.md.
// Schemas live for the session; entities are kept per element (Element.GetEntity/SetEntity).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel
    {
        Public = 1,
        Vendor = 2,
        Application = 3,
    }

    public class Field
    {
        internal Field(Schema schema, string fieldName, Type valueType)
        {
            Schema = schema;
            FieldName = fieldName;
            ValueType = valueType;
        }

        public Schema Schema { get; }
        public string FieldName { get; }
        public Type ValueType { get; }
    }

    public class FieldBuilder
    {
        internal FieldBuilder(string fieldName, Type valueType)
        {
            FieldName = fieldName;
            ValueType = valueType;
        }

        internal string FieldName { get; }
        internal Type ValueType { get; }

        public FieldBuilder SetDocumentation(string documentation) => this;
    }

    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Schemas = new Dictionary<Guid, Schema>();
        private readonly List<Field> _fields;

        internal Schema(SchemaBuilder builder)
        {
            GUID = builder.Guid;
            SchemaName = builder.Name;
            Documentation = builder.Documentation;
            ReadAccessLevel = builder.ReadAccess;
            WriteAccessLevel = builder.WriteAccess;
            _fields = builder.Fields.Select(f => new Field(this, f.FieldName, f.ValueType)).ToList();
            lock (Schemas)
            {
                Schemas[GUID] = this;
            }
        }

        public Guid GUID { get; }
        public string SchemaName { get; }
        public string Documentation { get; }
        public AccessLevel ReadAccessLevel { get; }
        public AccessLevel WriteAccessLevel { get; }

        public static Schema Lookup(Guid guid)
        {
            lock (Schemas)
            {
                return Schemas.TryGetValue(guid, out Schema schema) ? schema : null;
            }
        }

        public Field GetField(string fieldName) => _fields.FirstOrDefault(f => f.FieldName == fieldName);
        public IList<Field> ListFields() => _fields.ToList();
    }

    public class SchemaBuilder
    {
        private static readonly Regex Identifier = new Regex("^[A-Za-z][A-Za-z0-9_]*$");

        public SchemaBuilder(Guid guid)
        {
            if (Schema.Lookup(guid) != null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("A schema with this GUID exists already.");
            }
            Guid = guid;
        }

        internal Guid Guid { get; }
        internal string Name { get; private set; }
        internal string Documentation { get; private set; } = "";
        internal AccessLevel ReadAccess { get; private set; } = AccessLevel.Public;
        internal AccessLevel WriteAccess { get; private set; } = AccessLevel.Public;
        internal List<FieldBuilder> Fields { get; } = new List<FieldBuilder>();

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            Name = Checked(schemaName);
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation)
        {
            Documentation = documentation;
            return this;
        }

        public SchemaBuilder SetVendorId(string vendorId) => this;

        public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel)
        {
            ReadAccess = readAccessLevel;
            return this;
        }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel)
        {
            WriteAccess = writeAccessLevel;
            return this;
        }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            if (Fields.Any(f => f.FieldName == Checked(fieldName)))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The field name is already used.");
            }
            var field = new FieldBuilder(fieldName, fieldType);
            Fields.Add(field);
            return field;
        }

        public Schema Finish() => Name != null ? new Schema(this) : throw new Autodesk.Revit.Exceptions.InvalidOperationException("The schema has no name.");

        private static string Checked(string name) =>
            name != null && Identifier.IsMatch(name) ? name : throw new Autodesk.Revit.Exceptions.ArgumentException("The name is not a valid identifier.");
    }

    /// <summary>Values of a schema's fields; an entity made without a schema is not valid.</summary>
    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(schema));
        }

        public Entity(Guid guid) : this(Schema.Lookup(guid))
        {
        }

        public Entity(Entity entity)
        {
            Schema = entity.Schema;
            _values = new Dictionary<string, object>(entity._values);
        }

        public Schema Schema { get; }
        public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;
        public bool IsValid() => Schema != null;

        public FieldType Get<FieldType>(string fieldName) => Get<FieldType>(FieldOf(fieldName, typeof(FieldType)));

        /// <summary>The stored value; an unset string field reads as empty, other unset fields as their default.</summary>
        public FieldType Get<FieldType>(Field field) =>
            _values.TryGetValue(field.FieldName, out object value) ? (FieldType)value : typeof(FieldType) == typeof(string) ? (FieldType)(object)"" : default(FieldType);

        public void Set<FieldType>(string fieldName, FieldType value) => Set(FieldOf(fieldName, typeof(FieldType)), value);

        public void Set<FieldType>(Field field, FieldType value) => _values[field.FieldName] = value;

        private Field FieldOf(string fieldName, Type type)
        {
            Field field = Schema?.GetField(fieldName);
            return field != null && field.ValueType == type ? field : throw new Autodesk.Revit.Exceptions.ArgumentException("The schema has no field of this name and type.");
        }
    }
}
