using Zenvavan.TalvaVel.Tools.Model;
using Parameter = Zenvavan.TalvaVel.Tools.Model.Parameter.Parameter;

namespace Zenvavan.TalvaVel.Tools.Setting.Model
{
    /// <summary>
    /// The project parameters of a project type, with the view parameters of its plans.
    /// </summary>
    public abstract class ProjectBaseParamSet : BaseParamSet
    {
        protected ProjectBaseParamSet(ProjectType projectType, params Parameter[] definitions) : base(definitions)
        {
            ProjectType = projectType;
            SetViewParams = new ViewPlanBaseParamSet(projectType);
        }

        public ProjectType ProjectType { get; }

        public ViewPlanBaseParamSet SetViewParams { get; }
    }
}
