using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Zenvavan.Service
{
    /// <summary>
    /// Keeps an object on an element as the serialized text of the one string field of the schema
    /// with the given GUID.
    /// </summary>
    public static class DataStorage
    {
        private const string FieldName = "Data";

        /// <summary>
        /// Null when nothing is stored under that GUID.
        /// </summary>
        public static T GetData<T>(this Element element, Guid guid) where T : class
        {
            Schema schema = Schema.Lookup(guid);
            Entity entity = schema == null ? null : element.GetEntity(schema);
            if (entity == null || !entity.IsValidObject)
                return null;

            using (XmlReader reader = XmlReader.Create(new StringReader(entity.Get<string>(FieldName))))
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
        }

        public static void SetData<T>(this Element element, Guid guid, T data)
        {
            Schema schema = Schema.Lookup(guid);
            if (schema == null)
            {
                SchemaBuilder builder = new SchemaBuilder(guid);
                builder.SetSchemaName("ZenvavanData");
                builder.AddSimpleField(FieldName, typeof(string));
                schema = builder.Finish();
            }

            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text))
                new DataContractSerializer(typeof(T)).WriteObject(writer, data);

            Entity entity = new Entity(schema);
            entity.Set(FieldName, text.ToString());
            element.SetEntity(entity);
        }

        /// <summary>
        /// Removes what the document stores under that GUID.
        /// </summary>
        public static void DeleteData(this Document doc, Guid guid)
        {
            Schema schema = Schema.Lookup(guid);
            if (schema != null)
                doc.ProjectInformation.DeleteEntity(schema);
        }
    }
}
