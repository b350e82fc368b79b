/*
 * Parses an XML string, reads the unique ids listed under its ParentToPlansUidColl element and
 * maps each one to a view among the plans offered for import. It returns a TypicalFloor linking
 * the constructor's plan id to the ids of the matched views. Ids with no matching view are
 * dropped. When the element is absent, holds no usable string children, or none of them match, the
 * result is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;
using Autodesk.Revit.DB;

using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Setting.Model;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class GetViewTipFloors : IOperation<TypicalFloor>
    {
        #region Field
        private readonly Document doc;
        private readonly String xml;
        private readonly ProjectBaseParamSet project;
        private readonly ViewPlan plan;
        private readonly IEnumerable<ViewPlan> plansForImport;
        #endregion
        #region ctor
        public GetViewTipFloors(Document doc, 
                                string xml, 
                                ProjectBaseParamSet project, 
                                ViewPlan plan,
                                IEnumerable<ViewPlan> plansForImport)
        {
            this.doc = doc;
            this.xml = xml;
            this.project = project;
            this.plan = plan;
            this.plansForImport = plansForImport;
        }
        #endregion
        #region interface
        public Status Set(out TypicalFloor param)
        {
            param = null;
            XDocument xd = XDocument.Parse(xml);
            // xd.Element(xd.Root.Name) yields the root itself. The ?. turns a missing
            // ParentToPlansUidColl into null, which the next check treats as nothing to read.
            IEnumerable<XElement> ele = xd.Element(xd.Root.Name).Element("ParentToPlansUidColl")?.Elements();
            List<String> uids = new List<String>();
            if (ele != null && ele.Count() > 0)
            {
                foreach (XElement e in ele)
                {
                    // Only children named string with non-empty text are kept, so other elements
                    // and blank entries are ignored.
                    if (e.Name != null && e.Name == "string" && !String.IsNullOrEmpty(e.Value))
                    {
                        uids.Add(e.Value);
                    }
                }
                if (uids.Count() > 0)
                {
                    List<int> floorPlanIds = new List<int>();
                    foreach (string uid in uids)
                    {
                        // This local plan shadows the field. Unique ids are compared after
                        // ToUpper, so case differences do not stop a match. Example: uids a1 and
                        // b2 with only a view B2 in plansForImport give TypicalIds holding just
                        // that view's id.
                        ViewPlan plan = plansForImport.FirstOrDefault(e => e.UniqueId.ToUpper() == uid.ToUpper());
                        if (plan != null)
                        {
                            floorPlanIds.Add(plan.Id.IntegerValue);
                        }
                    }
                    if (floorPlanIds.Count() > 0)
                    {
                        // ParentId comes from this.plan, the plan given to the constructor, not
                        // from any matched view.
                        param = new TypicalFloor { ParentId = this.plan.Id.IntegerValue, TypicalIds = floorPlanIds };
                    }
                }
            }
            
            return Status.Run();
        }
        #endregion
    }
}
