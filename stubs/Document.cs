// Stands in for Revit's API: a plain in-memory document, its element table and what it creates.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly SortedDictionary<int, Element> elements = new SortedDictionary<int, Element>();
        private int nextId = 1;

        public Document()
        {
            Application = new Application();
            ParameterBindings = new BindingMap();
            Create = new Creation.Document(this);
            ProjectInformation = new ProjectInfo(this);
        }

        public Application Application { get; }
        public BindingMap ParameterBindings { get; }
        public Creation.Document Create { get; }
        public ProjectInfo ProjectInformation { get; }

        internal IEnumerable<Element> Elements => elements.Values;

        internal ElementId Add(Element element)
        {
            elements.Add(nextId, element);
            return new ElementId(nextId++);
        }

        public Element GetElement(ElementId id)
        {
            return id != null && elements.TryGetValue(id.IntegerValue, out Element element) ? element : null;
        }

        /// <summary>Deleting a view also deletes the elements it owns and the viewports that show it.</summary>
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            foreach (ElementId id in elementIds)
                Remove(id, deleted);
            return deleted;
        }

        private void Remove(ElementId id, List<ElementId> deleted)
        {
            if (!elements.Remove(id.IntegerValue))
                return;
            deleted.Add(id);
            foreach (Element dependent in elements.Values.Where(e => id.Equals(e.OwnerViewId) || id.Equals((e as Viewport)?.ViewId)).ToList())
                Remove(dependent.Id, deleted);
        }
    }

    public class ElementId
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public static ElementId InvalidElementId { get; } = new ElementId(-1);
        public int IntegerValue { get; }

        public override bool Equals(object obj) => (obj as ElementId)?.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
    }

    public class ElementSet
    {
    }

    public static class ElementTransformUtils
    {
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            return new List<ElementId> { document.GetElement(elementToCopy).CopyInto(document).Id };
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;

        public FilteredElementCollector(Document document)
        {
            elements = document.Elements;
        }

        /// <summary>The elements that the view owns.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            elements = document.Elements.Where(e => viewId.Equals(e.OwnerViewId));
        }

        public FilteredElementCollector OfClass(System.Type type)
        {
            elements = elements.Where(type.IsInstanceOfType);
            return this;
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            elements = elements.Where(e => e.Category == Category.GetCategory(null, category));
            return this;
        }

        public IList<Element> ToElements() => elements.ToList();
        public ICollection<ElementId> ToElementIds() => elements.Select(e => e.Id).ToList();

        /// <summary>Walks a snapshot, so the document may change during the loop.</summary>
        public IEnumerator<Element> GetEnumerator() => ToElements().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class Document
    {
        private readonly DB.Document document;
        private int areaNumber;

        internal Document(DB.Document document)
        {
            this.document = document;
        }

        public CurveElement NewAreaBoundaryLine(SketchPlane sketchPlane, Curve geometryCurve, ViewPlan areaView)
        {
            if (sketchPlane == null)
                throw new System.ArgumentNullException(nameof(sketchPlane));
            return new CurveElement(document, areaView.Id, geometryCurve);
        }

        public Area NewArea(ViewPlan areaView, UV point)
        {
            return new Area(document, areaView.Id, new XYZ(point.U, point.V, 0), (++areaNumber).ToString());
        }

        public AreaTag NewAreaTag(ViewPlan areaView, Area area, UV point)
        {
            return new AreaTag(document, areaView.Id);
        }
    }
}
