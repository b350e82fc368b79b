using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Category = Autodesk.Revit.DB.Category;
using Parameter = Zenvavan.TalvaVel.Tools.Model.Parameter.Parameter;

namespace Zenvavan.TalvaVel.Tools.Setting.Model
{
    /// <summary>
    /// A set of this product's parameters with their values.
    /// </summary>
    public abstract class BaseParamSet
    {
        private readonly Parameter[] definitions;

        private List<Parameter> parameters;

        protected BaseParamSet(params Parameter[] definitions)
        {
            this.definitions = definitions;
        }

        /// <summary>
        /// Set to null, it starts again from the set's definitions with empty values.
        /// </summary>
        public List<Parameter> Parameters
        {
            get
            {
                if (parameters == null)
                    parameters = definitions.Select(e => new Parameter { Name = e.Name, Guid = e.Guid, Value = string.Empty }).ToList();
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }

        /// <summary>
        /// Binds the project type's parameters: the project ones to Project Information, the view
        /// ones and CacheListTypicalLevels to views, the area ones to areas. A parameter that
        /// goes to several categories is bound once with all of them.
        /// </summary>
        public static void SetParameterIntoProject(Document doc, ProjectType type)
        {
            ListOfParameters list = ListOfParameters.Get;
            ProjectBaseParamSet project;
            Parameter[] areaParams;
            switch (type)
            {
                case ProjectType.Residential:
                    project = new ProjectJerusalemParamSet();
                    areaParams = new[] { list.RoomCodeRenewed, list.RoomCategoryRenewed, list.RoomCodeBefore, list.RoomCategoryBefore, list.OldFloorElevation, list.State, list.ApartmentNumber, list.IdNumber };
                    break;
                case ProjectType.Industral:
                    project = new ProjectTel_AvivParamSet();
                    areaParams = new[] { list.RoomCodeRenewed, list.RoomCategoryRenewed, list.RoomCodeBefore, list.RoomCategoryBefore, list.OldFloorElevation, list.IdNumber };
                    break;
                case ProjectType.Project:
                    project = new ProjectGeneralParamSet();
                    areaParams = new[] { list.RoomCodeRenewed, list.RoomCategoryRenewed, list.RoomCodeBefore, list.RoomCategoryBefore };
                    break;
                default:
                    return;
            }

            var bindings = project.definitions.Select(e => (e, BuiltInCategory.OST_ProjectInformation))
                .Concat(project.SetViewParams.definitions.Concat(new[] { list.CacheListTypicalLevels }).Select(e => (e, BuiltInCategory.OST_Views)))
                .Concat(areaParams.Select(e => (e, BuiltInCategory.OST_Areas)));

            // Revit creates shared parameters only through a shared parameter file, so the user's
            // file is swapped for this product's one while the definitions are made.
            string file = Path.Combine(Path.GetTempPath(), "Zenvavan.TalvaVel.SharedParameters.txt");
            if (!File.Exists(file))
                File.WriteAllText(file, string.Empty);
            string userFile = doc.Application.SharedParametersFilename;
            doc.Application.SharedParametersFilename = file;
            DefinitionGroups groups = doc.Application.OpenSharedParameterFile().Groups;
            DefinitionGroup group = groups["TalvaVel"] ?? groups.Create("TalvaVel");

            foreach (var bound in bindings.GroupBy(e => e.Item1))
            {
                Definition definition = group.Definitions[bound.Key.Name] ?? group.Definitions.Create(
                    new ExternalDefinitionCreationOptions(bound.Key.Name, bound.Key == list.IdNumber ? SpecTypeId.Int.Integer : SpecTypeId.String.Text) { GUID = bound.Key.Guid });
                CategorySet categories = new CategorySet();
                foreach (var e in bound)
                    categories.Insert(Category.GetCategory(doc, e.Item2));
                doc.ParameterBindings.Insert(definition, new InstanceBinding(categories));
            }
            doc.Application.SharedParametersFilename = userFile;
        }
    }
}
