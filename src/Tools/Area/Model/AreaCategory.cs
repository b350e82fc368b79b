using System.Collections.Generic;

namespace Zenvavan.TalvaVel.Tools.Area.Model
{
    public class AreaCategory
    {
        public List<BaseGroup> AreaGroups { get; } = new List<BaseGroup>();
    }
}
