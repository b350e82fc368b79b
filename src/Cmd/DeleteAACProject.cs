/*
 * Deletes, in one call, every supplied plan whose area scheme is named by MyAppResource._aacPlan,
 * then calls DeleteData with DataArea.Guid on the document. The data removal runs whether or not
 * any plan matched, including when the plan list is null or empty. Plans under other schemes are
 * left in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Autodesk.Revit.DB;
using Zenvavan.TalvaVel.Tools.Localization;
using Zenvavan.TalvaVel.Tools.Model;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class DeleteAACProject : IOperation
    {
        #region Feild
        private readonly Document doc;
        private readonly DataArea dataArea;
        private readonly IEnumerable<ViewPlan> plans;
        #endregion
        #region ctor
        public DeleteAACProject(Document doc, DataArea dataArea, IEnumerable<ViewPlan> plans)
        {
            this.doc = doc;
            this.dataArea = dataArea;
            this.plans = plans;
        }
        #endregion
        #region interface
        public Status Set()
        {
            if (plans != null && plans.Count() > 0)
            {
                List<ElementId> ids = new List<ElementId>();
                foreach (ViewPlan plan in plans)
                {
                    if (plan.AreaScheme.Name == MyAppResource._aacPlan)
                    {
                        ids.Add(plan.Id);
                    }
                }
                // Delete is skipped for an empty list, so no plan is touched when none matched.
                if (ids.Count > 0)
                {
                    doc.Delete(ids);
                }
            }
            
            doc.DeleteData(DataArea.Guid);
            return Status.Run();
        }
        #endregion
    }
}
