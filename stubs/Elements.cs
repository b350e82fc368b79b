// Stands in for Revit's API: the elements, views and geometry that the add-in reads and creates.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        OST_Areas,
        OST_AreaSchemeLines,
        OST_ProjectInformation,
        OST_Views,
    }

    public class Element
    {
        private Dictionary<BuiltInParameter, Parameter> builtIns = new Dictionary<BuiltInParameter, Parameter>();
        private Dictionary<System.Guid, Parameter> shared = new Dictionary<System.Guid, Parameter>();
        private List<Entity> entities = new List<Entity>();

        protected Element(Document document, ElementId ownerViewId = null, BuiltInCategory? category = null)
        {
            Document = document;
            OwnerViewId = ownerViewId ?? ElementId.InvalidElementId;
            Category = category == null ? null : Category.GetCategory(document, category.Value);
            // Revit's UniqueId is a GUID followed by a hyphen and eight hex digits, while this
            // stub uses a bare GUID.
            UniqueId = System.Guid.NewGuid().ToString();
            Id = document.Add(this);
        }

        public Document Document { get; private set; }
        public ElementId Id { get; private set; }
        public string UniqueId { get; private set; }
        /// <summary>
        /// Any name is accepted here, while Revit throws when a view is given a name that another
        /// view already has.
        /// </summary>
        public string Name { get; set; } = string.Empty;
        public Category Category { get; }
        public ElementId OwnerViewId { get; }
        public Location Location { get; protected set; }

        /// <summary>Its built-in parameters and one parameter for each definition bound to its category.</summary>
        public ParameterSet Parameters
        {
            get
            {
                var set = new ParameterSet();
                set.AddRange(builtIns.Values);
                foreach (ExternalDefinition definition in Document.ParameterBindings.DefinitionsFor(Category))
                {
                    if (!shared.TryGetValue(definition.GUID, out Parameter parameter))
                        shared.Add(definition.GUID, parameter = new Parameter(definition, definition.StorageType, ElementId.InvalidElementId, definition.GUID));
                    set.Add(parameter);
                }
                return set;
            }
        }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            return builtIns.TryGetValue(parameterId, out Parameter parameter) ? parameter : null;
        }

        public Parameter get_Parameter(System.Guid guid)
        {
            return Parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);
        }

        protected void AddBuiltIn(BuiltInParameter parameterId, string value)
        {
            var parameter = new Parameter(new Definition(parameterId.ToString()), StorageType.String, new ElementId((int)parameterId), System.Guid.Empty);
            parameter.Set(value);
            builtIns.Add(parameterId, parameter);
        }

        /// <summary>Entity schemas in the order they were set.</summary>
        public IList<System.Guid> GetEntitySchemaGuids() => entities.Select(e => e.Schema.GUID).ToList();

        public Entity GetEntity(Schema schema) => entities.FirstOrDefault(e => e.Schema.GUID == schema.GUID) ?? new Entity();

        public void SetEntity(Entity entity)
        {
            int index = entities.FindIndex(e => e.Schema.GUID == entity.Schema.GUID);
            if (index < 0)
                entities.Add(entity);
            else
                entities[index] = entity;
        }

        public bool DeleteEntity(Schema schema) => entities.RemoveAll(e => e.Schema.GUID == schema.GUID) > 0;

        internal Element CopyInto(Document document)
        {
            var copy = (Element)MemberwiseClone();
            copy.builtIns = builtIns.ToDictionary(p => p.Key, p => p.Value.Copy());
            copy.shared = shared.ToDictionary(p => p.Key, p => p.Value.Copy());
            copy.entities = new List<Entity>(entities);
            copy.Document = document;
            copy.UniqueId = System.Guid.NewGuid().ToString();
            copy.Id = document.Add(copy);
            return copy;
        }
    }

    public class ProjectInfo : Element
    {
        internal ProjectInfo(Document document) : base(document, null, BuiltInCategory.OST_ProjectInformation)
        {
        }
    }

    public class Level : Element
    {
        private Level(Document document, double elevation) : base(document)
        {
            Elevation = elevation;
        }

        /// <summary>In feet.</summary>
        public double Elevation { get; }

        public static Level Create(Document document, double elevation) => new Level(document, elevation);
    }

    public class AreaScheme : Element
    {
        /// <summary>A project comes with its area schemes; this makes one in the stand-in.</summary>
        public AreaScheme(Document document) : base(document)
        {
        }
    }

    public class SketchPlane : Element
    {
        private SketchPlane(Document document) : base(document)
        {
        }

        public static SketchPlane Create(Document document, ElementId levelId)
        {
            // The level id is ignored here, while Revit places the plane at that level's
            // elevation.
            return new SketchPlane(document);
        }
    }

    public class SpatialElement : Element
    {
        protected SpatialElement(Document document, ElementId ownerViewId) : base(document, ownerViewId, BuiltInCategory.OST_Areas)
        {
        }
    }

    public class Area : SpatialElement
    {
        internal Area(Document document, ElementId ownerViewId, XYZ point, string number) : base(document, ownerViewId)
        {
            Location = new LocationPoint(point);
            Name = "Area";
            AddBuiltIn(BuiltInParameter.ROOM_NAME, Name);
            AddBuiltIn(BuiltInParameter.ROOM_NUMBER, number);
        }
    }

    public class AreaTag : Element
    {
        internal AreaTag(Document document, ElementId ownerViewId) : base(document, ownerViewId)
        {
        }

        public bool HasLeader { get; set; } = true;
    }

    public class CurveElement : Element
    {
        internal CurveElement(Document document, ElementId ownerViewId, Curve curve) : base(document, ownerViewId, BuiltInCategory.OST_AreaSchemeLines)
        {
            GeometryCurve = curve;
        }

        public Curve GeometryCurve { get; }
    }

    public enum ViewType
    {
        AreaPlan,
        DrawingSheet,
    }

    public class View : Element
    {
        protected View(Document document, ViewType viewType) : base(document, null, BuiltInCategory.OST_Views)
        {
            ViewType = viewType;
            AddBuiltIn(BuiltInParameter.VIEW_DESCRIPTION, string.Empty);
        }

        public ViewType ViewType { get; }
        /// <summary>
        /// Always false here, while Revit answers true for view templates.
        /// </summary>
        public bool IsTemplate { get; }
        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;
        public Level GenLevel { get; protected set; }
        public XYZ Origin { get; protected set; } = XYZ.Zero;
        /// <summary>A new view has none until one is set.</summary>
        public SketchPlane SketchPlane { get; set; }
    }

    public class ViewPlan : View
    {
        private ViewPlan(Document document, AreaScheme areaScheme, Level level) : base(document, ViewType.AreaPlan)
        {
            AreaScheme = areaScheme;
            GenLevel = level;
            Name = level.Name;
            Origin = new XYZ(0, 0, level.Elevation);
        }

        public AreaScheme AreaScheme { get; }

        public static ViewPlan CreateAreaPlan(Document document, ElementId areaSchemeId, ElementId levelId)
        {
            return new ViewPlan(document, (AreaScheme)document.GetElement(areaSchemeId), (Level)document.GetElement(levelId));
        }
    }

    public class ViewSheet : View
    {
        private ViewSheet(Document document) : base(document, ViewType.DrawingSheet)
        {
        }

        /// <summary>
        /// The title block type is ignored and no title block is placed, unlike in Revit.
        /// </summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId) => new ViewSheet(document);

        public ICollection<ElementId> GetAllViewports() => new FilteredElementCollector(Document, Id).OfClass(typeof(Viewport)).ToElementIds();
    }

    public class Viewport : Element
    {
        private Viewport(Document document, ElementId sheetId, ElementId viewId) : base(document, sheetId)
        {
            ViewId = viewId;
        }

        public ElementId ViewId { get; }

        /// <summary>
        /// The point is ignored here, while Revit centers the viewport on it.
        /// </summary>
        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point) => new Viewport(document, viewSheetId, viewId);
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static XYZ Zero { get; } = new XYZ(0, 0, 0);
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public class UV
    {
        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }
    }

    public class Location
    {
    }

    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point)
        {
            Point = point;
        }

        public XYZ Point { get; }
    }

    public abstract class Curve
    {
    }

    public class Line : Curve
    {
        /// <summary>
        /// The line holds no endpoints here, while Revit returns a line bounded by the two points
        /// and throws when they are too close together.
        /// </summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2) => new Line();
    }
}
