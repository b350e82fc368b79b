using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;

namespace Zenvavan.TalvaVel.Tools.Area.Cmd
{
    public class GetAreaPlans : IOperation<IEnumerable<ViewPlan>>
    {
        private readonly Document doc;

        public GetAreaPlans(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// Every area plan that is not a template, as a list taken now.
        /// </summary>
        public Status Set(out IEnumerable<ViewPlan> param)
        {
            param = new FilteredElementCollector(doc)
                .OfClass(typeof(ViewPlan))
                .Cast<ViewPlan>()
                .Where(e => e.ViewType == ViewType.AreaPlan && !e.IsTemplate)
                .ToList();
            return Status.Run();
        }
    }
}
