using System;
using System.Collections.Generic;

namespace Zenvavan.TalvaVel.Tools.Model
{
    /// <summary>
    /// The values of a plan's shared parameters, stored on the plan.
    /// </summary>
    public class DataView
    {
        public Dictionary<Guid, string> Parameters { get; set; } = new Dictionary<Guid, string>();
    }
}
