/*
 * Reads one string value from Revit extensible storage attached to an element. It walks every
 * schema GUID stored on the element, resolves each to a loaded schema, takes the element's entity
 * for it, and returns the value of the field named "TCAD_REV_AArea" from the first schema that
 * defines it.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.TalvaVel.Tools.Model.Parameter;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    /// <summary>
    /// Класс для получения строки информации о площадях от информации хранищейся в элименте документа
    /// </summary>
    public class GetEntityDataFromElement: IOperation<string>
    {
        private readonly Document doc;
        private readonly Element element;

        public GetEntityDataFromElement( Document doc, Element element)
        {
            this.doc = doc;
            this.element = element;
        }

        /// <summary>
        /// The result is null when no attached schema defines the field. Status.Run() is returned
        /// in both cases, so callers must test param for null rather than rely on the status.
        /// </summary>
        public Status Set(out string param)
        {
            param = null;
            foreach (Guid guid in this.element.GetEntitySchemaGuids())
            {
                var schema = Schema.Lookup(guid);
                // Lookup yields null when the schema is not loaded in the current session, so such
                // GUIDs are skipped.
                if (schema != null && schema.IsValidObject)
                {
                    var entity = this.element.GetEntity(schema);
                    if (entity.IsValidObject)
                    {
                        var field = schema.GetField("TCAD_REV_AArea");
                        if (field != null && field.IsValidObject)
                        {
                            // Only the first matching schema counts, so when several define the
                            // field, the enumeration order of GetEntitySchemaGuids decides which
                            // value is returned.
                            param = entity.Get<string>(field);
                            return Status.Run();
                        }
                    }
                }
            }
            return Status.Run();
        }
    }
}
