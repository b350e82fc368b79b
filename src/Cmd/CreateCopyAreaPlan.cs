/*
 * Creates a new area plan under the given area scheme on the level of the given floor plan. It
 * names the plan so the name is not in the supplied list, then strips it of areas and area
 * boundary lines before returning it through the out parameter. The name list is only read, so
 * names taken during this call are not added to it. Set creates and deletes elements, so it must
 * run inside a transaction the caller has open.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;

using Autodesk.Revit.DB;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class CreateCopyAreaPlan : IOperation<ViewPlan>
    {
        #region Field
        private readonly Document doc;
        private readonly ViewPlan plan;
        private readonly AreaScheme aacScheme;
        private readonly IEnumerable<String> namesAllAreaPlans;
        #endregion
        #region ctor
        public CreateCopyAreaPlan(Document doc, 
                                    ViewPlan plan, 
                                    AreaScheme aacScheme, 
                                    IEnumerable<String> namesAllAreaPlans)
        {
            this.doc = doc;
            this.plan = plan;
            this.aacScheme = aacScheme;
            this.namesAllAreaPlans = namesAllAreaPlans;
        }
        #endregion
        #region interface
        public Status Set(out ViewPlan param)
        {
            param = null;
            
            // The new view takes its level from the source plan's GenLevel, so it sits on the same
            // level. Its starting name is the default Revit assigns, which is read back on the
            // next line.
            ViewPlan aacPlan = ViewPlan.CreateAreaPlan(doc, aacScheme.Id, plan.GenLevel.Id);
            String name = aacPlan.Name;
            
            //若存在同名視圖, 則重命名視圖, 否則不需重新命名視圖.
            if (namesAllAreaPlans.FirstOrDefault(e => e == name) == null)
            {
                aacPlan.Name = name;
            }
            else
            {
                // Example: if the default name is Level 1 and both Level 1 and Level 1_copy_1 are
                // listed, the loop tries Level 1_copy_2, finds it free and stops with i at 2.
                // Matching is exact and case-sensitive.
                int i = 1;
                name = name + "_copy_" + i;
                while (namesAllAreaPlans.FirstOrDefault(e => e == name) != null)
                {                    
                    // The suffix is added to the default name again, which may already hold one.
                    name = aacPlan.Name + "_copy_" + (i + 1);
                    i++;
                }
                aacPlan.Name = name;
            }
            
            // Both collectors are scoped to the new view, so only areas and area boundary lines in
            // that view are gathered. Deleting them means the plan is returned without any.
            ICollection<ElementId> areaIds        = new FilteredElementCollector(doc, aacPlan.Id)
                                                .OfClass(typeof(SpatialElement))
                                                .OfCategory(BuiltInCategory.OST_Areas)
                                                .ToElementIds();
            
            ICollection<ElementId> curveIds = new FilteredElementCollector(doc, aacPlan.Id)
                                                .OfClass(typeof(CurveElement))
                                                .OfCategory(BuiltInCategory.OST_AreaSchemeLines)
                                                .ToElementIds();
            if (areaIds.Count() > 0 || curveIds.Count > 0)
            {
                List<ElementId> ids = new List<ElementId>();
                if (areaIds.Count() > 0)
                {
                    ids.AddRange(areaIds);
                }
                if (curveIds.Count > 0)
                {
                    ids.AddRange(curveIds);
                }

                doc.Delete(ids);
            }
            
            param = aacPlan;
            return Status.Run();
        }
        #endregion
    }
}
