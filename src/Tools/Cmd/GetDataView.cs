using System.Linq;
using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Parameter = Zenvavan.TalvaVel.Tools.Model.Parameter.Parameter;

namespace Zenvavan.TalvaVel.Tools.Cmd
{
    public class GetDataView : IOperation<DataView>
    {
        private readonly ViewPlan plan;

        public GetDataView(ViewPlan plan)
        {
            this.plan = plan;
        }

        /// <summary>
        /// The data stored on the plan, under the schema of the project's data. When none is
        /// stored, the plan's current values of this product's parameters that it carries.
        /// </summary>
        public Status Set(out DataView param)
        {
            param = plan.GetData<DataView>(DataArea.Guid);
            if (param == null)
            {
                param = new DataView();
                var definitions = typeof(ListOfParameters).GetProperties()
                    .Where(e => e.PropertyType == typeof(Parameter))
                    .Select(e => (Parameter)e.GetValue(ListOfParameters.Get));
                foreach (Parameter definition in definitions)
                {
                    Autodesk.Revit.DB.Parameter parameter = plan.get_Parameter(definition.Guid);
                    if (parameter != null)
                        param.Parameters.Add(definition.Guid, parameter.AsString());
                }
            }
            return Status.Run();
        }
    }
}
