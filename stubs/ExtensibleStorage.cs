// Stands in for Revit's API: extensible storage, with a process-wide schema registry.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema
    {
        private static readonly Dictionary<System.Guid, Schema> schemas = new Dictionary<System.Guid, Schema>();
        private readonly List<Field> fields;

        internal Schema(System.Guid guid, string name, IEnumerable<string> fieldNames)
        {
            GUID = guid;
            SchemaName = name;
            fields = fieldNames.Select(f => new Field(f)).ToList();
            schemas[guid] = this;
        }

        public System.Guid GUID { get; }
        public string SchemaName { get; }
        public bool IsValidObject => true;

        public static Schema Lookup(System.Guid guid) => schemas.TryGetValue(guid, out Schema schema) ? schema : null;

        /// <summary>Null when the schema has no field of that name.</summary>
        public Field GetField(string name) => fields.FirstOrDefault(f => f.FieldName == name);
    }

    public class Field
    {
        internal Field(string name)
        {
            FieldName = name;
        }

        public string FieldName { get; }
        public bool IsValidObject => true;
    }

    public class SchemaBuilder
    {
        private readonly System.Guid guid;
        private readonly List<string> fieldNames = new List<string>();
        private string name;

        public SchemaBuilder(System.Guid guid)
        {
            this.guid = guid;
        }

        public void SetSchemaName(string schemaName) => name = schemaName;
        /// <summary>
        /// The field type is dropped here, while Revit keeps it and checks values against it.
        /// </summary>
        public void AddSimpleField(string fieldName, System.Type fieldType) => fieldNames.Add(fieldName);
        public Schema Finish() => new Schema(guid, name, fieldNames);
    }

    public class Entity
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>An entity that is not valid, as an element without one answers.</summary>
        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema;
        }

        public Schema Schema { get; }
        public bool IsValidObject => Schema != null;

        public T Get<T>(Field field) => Get<T>(field.FieldName);
        public T Get<T>(string fieldName) => values.TryGetValue(fieldName, out object value) ? (T)value : default(T);
        /// <summary>
        /// Any name and value is stored here, while Revit throws for a field that is not in the
        /// schema or a value of the wrong type.
        /// </summary>
        public void Set<T>(string fieldName, T value) => values[fieldName] = value;
    }
}
