using System.Collections.Generic;

namespace Zenvavan.TalvaVel.Tools.Model
{
    public class TypicalFloor
    {
        public int ParentId { get; set; }

        public List<int> TypicalIds { get; set; } = new List<int>();
    }
}
