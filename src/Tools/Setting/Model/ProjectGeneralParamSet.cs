using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;

namespace Zenvavan.TalvaVel.Tools.Setting.Model
{
    public class ProjectGeneralParamSet : ProjectBaseParamSet
    {
        public ProjectGeneralParamSet()
            : base(ProjectType.Project, ListOfParameters.Get.ProjectName, ListOfParameters.Get.DateStart)
        {
        }
    }
}
