using System;
using System.Collections.Generic;

namespace Zenvavan.TalvaVel.Tools.Model
{
    /// <summary>
    /// This product's area project, stored on the document.
    /// </summary>
    public class DataArea
    {
        public static readonly Guid Guid = new Guid("46146dfb-0436-4d97-b162-5a835babaa5c");

        public ProjectType ProjectType { get; set; }

        /// <summary>
        /// Ids of the area plans that belong to this product.
        /// </summary>
        public List<int> UserAreaIds { get; set; } = new List<int>();

        /// <summary>
        /// Area scheme id to the order of its group.
        /// </summary>
        public Dictionary<int, int> AreaSchemeIds { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// Area scheme id to the id of its floor-plan template.
        /// </summary>
        public Dictionary<int, int> TemplateIdsFloorPlan { get; set; }

        public int TemplateIdFloorPlan { get; set; }

        public List<TypicalFloor> TypicalFloors { get; set; } = new List<TypicalFloor>();
    }
}
