using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;

namespace Zenvavan.TalvaVel.Tools.Setting.Model
{
    public class ProjectTel_AvivParamSet : ProjectBaseParamSet
    {
        public ProjectTel_AvivParamSet()
            : base(ProjectType.Industral, ListOfParameters.Get.ProjectName, ListOfParameters.Get.DateStart)
        {
        }
    }
}
