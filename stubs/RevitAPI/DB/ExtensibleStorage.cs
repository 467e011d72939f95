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
    }

    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Schemas = new Dictionary<Guid, Schema>();
        private readonly Dictionary<string, Type> _fields;

        internal Schema(SchemaBuilder builder)
        {
            GUID = builder.Guid;
            _fields = builder.Fields.ToDictionary(f => f.FieldName, f => f.ValueType);
            lock (Schemas)
            {
                Schemas[GUID] = this;
            }
        }

        public Guid GUID { get; }

        public static Schema Lookup(Guid guid)
        {
            lock (Schemas)
            {
                return Schemas.TryGetValue(guid, out Schema schema) ? schema : null;
            }
        }

        /// <summary>The value type of the field of this name, or null when the schema has none.</summary>
        internal Type FieldType(string fieldName) => _fields.TryGetValue(fieldName, out Type type) ? type : null;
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
        internal List<FieldBuilder> Fields { get; } = new List<FieldBuilder>();

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            Name = Checked(schemaName);
            return this;
        }

        /// <summary>Documentation and access levels are not kept: nothing here reads them.</summary>
        public SchemaBuilder SetDocumentation(string documentation) => this;

        public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel) => this;

        public SchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel) => this;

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

        public Entity(Entity entity)
        {
            Schema = entity.Schema;
            _values = new Dictionary<string, object>(entity._values);
        }

        public Schema Schema { get; }
        public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;
        public bool IsValid() => Schema != null;

        /// <summary>The stored value; an unset string field reads as empty, other unset fields as their default.</summary>
        public FieldType Get<FieldType>(string fieldName) =>
            _values.TryGetValue(FieldOf(fieldName, typeof(FieldType)), out object value) ? (FieldType)value : typeof(FieldType) == typeof(string) ? (FieldType)(object)"" : default(FieldType);

        public void Set<FieldType>(string fieldName, FieldType value) => _values[FieldOf(fieldName, typeof(FieldType))] = value;

        private string FieldOf(string fieldName, Type type) =>
            Schema?.FieldType(fieldName) == type ? fieldName : throw new Autodesk.Revit.Exceptions.ArgumentException("The schema has no field of this name and type.");
    }
}
