using System;
using Autodesk.Revit.DB;

namespace Zenvavan.Service
{
    /// <summary>
    /// The entry of a document the add-in works on. The start hands in the active one.
    /// </summary>
    public class CachedDocs
    {
        public CachedDocs(Document doc)
        {
            Doc = doc;
        }

        public static CachedDocs Active { get; set; }

        public Document Doc { get; }

        public static void RunExt(Action<CachedDocs> action)
        {
            action(Active);
        }
    }
}
