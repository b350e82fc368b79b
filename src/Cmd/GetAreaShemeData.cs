/*
 * Returns the first area scheme that carries extensible storage data whose schema defines a field
 * named TCAD_REV_AArea, or null when none does. Each scheme's attached schema GUIDs are looked up
 * in turn, and the search stops at the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Autodesk.Revit.DB;

using Autodesk.Revit.DB.ExtensibleStorage;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class GetAreaShemeData : IOperation<AreaScheme>
    {
        private readonly Document doc;
        public GetAreaShemeData(Document doc)
        {
            this.doc = doc;
        }
        public Status Set(out AreaScheme param)
        {
            IList<Element> eles = new FilteredElementCollector(doc)
                                    .OfClass(typeof(AreaScheme))
                                    .ToElements();
            param = null;
            foreach (Element e in eles)
            {
                foreach (Guid id in e.GetEntitySchemaGuids())
                {
                    Schema schema = Schema.Lookup(id);
                    // Schema.Lookup gives null for a GUID whose schema is not loaded, so that case
                    // is skipped before GetEntity is called. The ?. makes a field that GetField
                    // cannot find count as no match.
                    if (schema != null && schema.IsValidObject && e.GetEntity(schema).IsValidObject 
                        && schema.GetField("TCAD_REV_AArea")?.IsValidObject == true)
                    {
                        param = e as AreaScheme;
                        return Status.Run();
                    }
                }
            }
            return Status.Run();
        }
    }
}
