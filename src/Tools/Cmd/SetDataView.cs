using System.Collections.Generic;
using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Zenvavan.TalvaVel.Tools.Model;

namespace Zenvavan.TalvaVel.Tools.Cmd
{
    public class SetDataView : IOperation
    {
        private readonly ViewPlan plan;
        private readonly DataView dataView;

        public SetDataView(ViewPlan plan, DataView dataView)
        {
            this.plan = plan;
            this.dataView = dataView;
        }

        /// <summary>
        /// Stores the data on the plan and writes each value into the plan's parameter with that
        /// GUID.
        /// </summary>
        public Status Set()
        {
            plan.SetData(DataArea.Guid, dataView);
            foreach (KeyValuePair<System.Guid, string> pair in dataView.Parameters)
                plan.get_Parameter(pair.Key)?.Set(pair.Value);
            return Status.Run();
        }
    }
}
