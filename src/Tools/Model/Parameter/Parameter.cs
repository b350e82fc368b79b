using System;
using Autodesk.Revit.DB;

namespace Zenvavan.TalvaVel.Tools.Model.Parameter
{
    /// <summary>
    /// A shared parameter of this product and the value to give it.
    /// </summary>
    public class Parameter
    {
        public string Name { get; set; }

        public Guid Guid { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Writes the value into the element's shared parameter with this GUID. False when the
        /// element lacks it or refuses the value.
        /// </summary>
        public bool Set(Element element)
        {
            Autodesk.Revit.DB.Parameter parameter = element.get_Parameter(Guid);
            return parameter != null && parameter.Set(Value);
        }
    }
}
