using System;
using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Zenvavan.TalvaVel.Tools.Model;

namespace Zenvavan.TalvaVel.Tools.Cmd
{
    public class GetDataArea : IOperation<DataArea>
    {
        private readonly Document doc;
        private readonly Guid guid;

        public GetDataArea(Document doc, Guid guid)
        {
            this.doc = doc;
            this.guid = guid;
        }

        /// <summary>
        /// The data stored on the document, or a new one of an undefined type when none is stored.
        /// </summary>
        public Status Set(out DataArea param)
        {
            param = doc.ProjectInformation.GetData<DataArea>(guid) ?? new DataArea();
            return Status.Run();
        }
    }
}
