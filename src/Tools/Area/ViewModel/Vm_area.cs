using System.Collections.Generic;
using Zenvavan.TalvaVel.Tools.Area.Model;

namespace Zenvavan.TalvaVel.Tools.Area.ViewModel
{
    public class Vm_area
    {
        /// <summary>
        /// One category with one group to start with.
        /// </summary>
        public List<AreaCategory> AreaCategories { get; } = new List<AreaCategory>
        {
            new AreaCategory { AreaGroups = { new BaseGroup() } },
        };
    }
}
