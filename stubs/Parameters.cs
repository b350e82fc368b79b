// Stands in for Revit's API: parameters, shared parameter definitions, categories and their bindings.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        VIEW_DESCRIPTION = -1002000,
        ROOM_NAME = -1006900,
        ROOM_NUMBER = -1006901,
    }

    public enum StorageType
    {
        Integer,
        String,
    }

    public class Parameter
    {
        private object value;

        internal Parameter(Definition definition, StorageType storageType, ElementId id, System.Guid guid)
        {
            Definition = definition;
            StorageType = storageType;
            Id = id;
            GUID = guid;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public ElementId Id { get; }
        public System.Guid GUID { get; }
        public bool IsShared => GUID != System.Guid.Empty;

        public string AsString() => value as string;
        public int AsInteger() => value is int number ? number : 0;

        /// <summary>False when the value does not fit the storage type.</summary>
        public bool Set(string text) => Store(StorageType.String, text);
        public bool Set(int number) => Store(StorageType.Integer, number);

        private bool Store(StorageType type, object newValue)
        {
            if (type != StorageType)
                return false;
            value = newValue;
            return true;
        }

        internal Parameter Copy() => (Parameter)MemberwiseClone();
    }

    public class ParameterSet : List<Parameter>
    {
    }

    public class Definition
    {
        internal Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(ExternalDefinitionCreationOptions options) : base(options.Name)
        {
            GUID = options.GUID;
            // Every spec other than Int.Integer gets String storage here, while Revit gives each
            // spec its own storage type, such as Double for lengths.
            StorageType = options.Type == SpecTypeId.Int.Integer ? StorageType.Integer : StorageType.String;
        }

        public System.Guid GUID { get; }
        internal StorageType StorageType { get; }
    }

    public class ForgeTypeId
    {
    }

    public static class SpecTypeId
    {
        public static class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId();
        }

        public static class Int
        {
            public static ForgeTypeId Integer { get; } = new ForgeTypeId();
        }
    }

    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public ForgeTypeId Type { get; }
        public System.Guid GUID { get; set; } = System.Guid.NewGuid();
    }

    public class Definitions
    {
        private readonly List<Definition> definitions = new List<Definition>();

        public Definition this[string name] => definitions.FirstOrDefault(d => d.Name == name);

        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            var definition = new ExternalDefinition(options);
            definitions.Add(definition);
            return definition;
        }
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public class DefinitionGroups
    {
        private readonly List<DefinitionGroup> groups = new List<DefinitionGroup>();

        public DefinitionGroup this[string name] => groups.FirstOrDefault(g => g.Name == name);

        public DefinitionGroup Create(string name)
        {
            var group = new DefinitionGroup(name);
            groups.Add(group);
            return group;
        }
    }

    public class DefinitionFile
    {
        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }

    public class Category
    {
        private static readonly Dictionary<BuiltInCategory, Category> categories = new Dictionary<BuiltInCategory, Category>();

        private Category(BuiltInCategory category)
        {
            Id = new ElementId((int)category);
            // The name here is the enum name, such as OST_Areas, while Revit gives the display
            // name, such as Areas.
            Name = category.ToString();
        }

        public ElementId Id { get; }
        public string Name { get; }

        /// <summary>
        /// The document is ignored here, and one Category per enum value is shared across all
        /// documents, while in Revit each document has its own categories.
        /// </summary>
        public static Category GetCategory(Document document, BuiltInCategory categoryId)
        {
            if (!categories.TryGetValue(categoryId, out Category category))
                categories.Add(categoryId, category = new Category(categoryId));
            return category;
        }
    }

    public class CategorySet : HashSet<Category>
    {
        public bool Insert(Category category) => Add(category);
    }

    public abstract class Binding
    {
    }

    public class InstanceBinding : Binding
    {
        public InstanceBinding(CategorySet categories)
        {
            Categories = categories;
        }

        public CategorySet Categories { get; }
    }

    public class BindingMap
    {
        private readonly Dictionary<Definition, InstanceBinding> bindings = new Dictionary<Definition, InstanceBinding>();

        /// <summary>False when the definition is already bound.</summary>
        public bool Insert(Definition key, Binding item)
        {
            if (bindings.ContainsKey(key))
                return false;
            // Only instance bindings can be stored here: a TypeBinding, which Revit accepts, fails
            // this cast.
            bindings.Add(key, (InstanceBinding)item);
            return true;
        }

        internal IEnumerable<Definition> DefinitionsFor(Category category)
        {
            return bindings.Where(b => b.Value.Categories.Contains(category)).Select(b => b.Key);
        }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        /// <summary>Shared parameter files, by path, held in memory for this process.</summary>
        private static readonly Dictionary<string, DefinitionFile> files = new Dictionary<string, DefinitionFile>();

        public string SharedParametersFilename { get; set; } = string.Empty;

        /// <summary>Null when the file named by SharedParametersFilename does not exist.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (!File.Exists(SharedParametersFilename))
                return null;
            // The file is never read or written here. Its groups live in memory by path for the
            // life of the process, while Revit parses the text file and writes new definitions
            // into it.
            if (!files.TryGetValue(SharedParametersFilename, out DefinitionFile file))
                files.Add(SharedParametersFilename, file = new DefinitionFile());
            return file;
        }
    }
}
