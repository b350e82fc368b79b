using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Zenvavan.TalvaVel.Tools.Model;

namespace Zenvavan.TalvaVel.Tools.Cmd
{
    public class SetDataArea : IOperation
    {
        private readonly Document doc;
        private readonly DataArea data;

        public SetDataArea(Document doc, DataArea data)
        {
            this.doc = doc;
            this.data = data;
        }

        public Status Set()
        {
            doc.ProjectInformation.SetData(DataArea.Guid, data);
            return Status.Run();
        }
    }
}
