using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.TalvaVel.Tools.Area.Model;
using Zenvavan.TalvaVel.Tools.Model;

namespace Zenvavan.TalvaVel.Tools.Area.Cmd
{
    public class GetAvalableAacPlans : IOperation<IEnumerable<Item>>
    {
        private readonly Document doc;
        private readonly IEnumerable<ViewPlan> plans;
        private readonly DataArea data;

        public GetAvalableAacPlans(Document doc, IEnumerable<ViewPlan> plans, DataArea data)
        {
            this.doc = doc;
            this.plans = plans;
            this.data = data;
        }

        /// <summary>
        /// An item for each given plan of this product that no sheet shows yet, as a list, so the
        /// caller can select these very items.
        /// </summary>
        public Status Set(out IEnumerable<Item> param)
        {
            var shownIds = new FilteredElementCollector(doc)
                .OfClass(typeof(Viewport))
                .Cast<Viewport>()
                .Select(e => e.ViewId.IntegerValue)
                .ToList();
            param = plans
                .Where(e => data.UserAreaIds.Contains(e.Id.IntegerValue) && !shownIds.Contains(e.Id.IntegerValue))
                .Select(e => new Item { Id = e.Id.IntegerValue })
                .ToList();
            return Status.Run();
        }
    }
}
