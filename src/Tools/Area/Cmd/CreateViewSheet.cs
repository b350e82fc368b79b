using System.Collections.Generic;
using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.TalvaVel.Tools.Area.Model;
using Zenvavan.TalvaVel.Tools.Model;

namespace Zenvavan.TalvaVel.Tools.Area.Cmd
{
    public class CreateViewSheet : IOperation<ViewSheet>
    {
        private readonly Document doc;
        private readonly DataArea data;
        private readonly IOperator pool;
        private readonly IEnumerable<Item> items;
        private readonly string name;

        public CreateViewSheet(Document doc, DataArea data, IOperator pool, IEnumerable<Item> items, string name)
        {
            this.doc = doc;
            this.data = data;
            this.pool = pool;
            this.items = items;
            this.name = name;
        }

        /// <summary>
        /// A new sheet with the given name showing the plan of each selected item.
        /// </summary>
        public Status Set(out ViewSheet param)
        {
            param = ViewSheet.Create(doc, ElementId.InvalidElementId);
            param.Name = name;
            foreach (Item item in items)
            {
                if (item.IsSelect)
                    Viewport.Create(doc, param.Id, new ElementId(item.Id), XYZ.Zero);
            }
            return Status.Run();
        }
    }
}
