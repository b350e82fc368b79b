/*
 * Finds the area scheme named Gross Building among the document's area schemes, or null when none
 * has exactly that name. It only reads the document and reports success either way, so callers
 * must check param for null.
 */
using System.Linq;

using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Autodesk.Revit.DB;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class GetAreaSchemeConcurrent : IOperation<AreaScheme>
    {
        #region
        private readonly Document doc;
        public GetAreaSchemeConcurrent(Document doc)
        {
            this.doc = doc;
        }
        #endregion

        #region interface
        public Status Set(out AreaScheme param)
        {
            Element ele = new FilteredElementCollector(doc)
                                    .OfClass(typeof(AreaScheme))
                                    .ToElements().FirstOrDefault(e => e.Name == "Gross Building");
            param = ele as AreaScheme;
            return Status.Run();
        }
        #endregion
    }
}
