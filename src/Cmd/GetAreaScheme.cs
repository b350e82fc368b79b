/*
 * Returns the area scheme named by MyAppResource._aacPlan, creating it when absent. Lookup is by
 * name over every area scheme in the document. On a miss, the first scheme found is copied with a
 * zero offset and the copy is renamed, so later calls find it by name. Making the copy modifies
 * the document, so that branch needs an open transaction.
 */
using System.Collections.Generic;
using System.Linq;

using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Autodesk.Revit.DB;
using Zenvavan.TalvaVel.Tools.Localization;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class GetAreaScheme : IOperation<AreaScheme>
    {
        #region Field
        private readonly Document doc;
        #endregion
        #region ctor
        public GetAreaScheme(Document doc)
        {
            this.doc = doc;
        }
        #endregion
        #region interface
        public Status Set(out AreaScheme param)
        {
            param = null;
            IList<Element> areaSchemes = new FilteredElementCollector(doc)
                                        .OfClass(typeof(AreaScheme))
                                        .ToElements();
            //檢查指定的面積方案是否存在
            Element scheme = areaSchemes.FirstOrDefault(e => e.Name == MyAppResource._aacPlan);
            if (scheme == null)
            {                
                AreaScheme firstAreaScheme = areaSchemes.FirstOrDefault() as AreaScheme; //獲得默認的第一個面積方案
                // A project always has at least one area scheme to copy; with none, firstAreaScheme
                // is null and this throws.
                ElementId id = ElementTransformUtils.CopyElement(doc, firstAreaScheme.Id, XYZ.Zero).FirstOrDefault();
                // The first id CopyElement returns is taken as the copied scheme, then renamed to
                // the shared name.
                param = doc.GetElement(id) as AreaScheme;
                param.Name = MyAppResource._aacPlan;
            }
            else
            {
                param = scheme as AreaScheme;
            }
            
            return Status.Run();
        }
        #endregion
    }
}
