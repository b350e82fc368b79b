using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;

namespace Zenvavan.TalvaVel.Tools.Setting.Model
{
    public class ProjectJerusalemParamSet : ProjectBaseParamSet
    {
        public ProjectJerusalemParamSet()
            : base(ProjectType.Residential,
                  ListOfParameters.Get.ProjectName,
                  ListOfParameters.Get.OldAltitude0Level,
                  ListOfParameters.Get.HeightBuilding,
                  ListOfParameters.Get.SiteArea,
                  ListOfParameters.Get.OldX,
                  ListOfParameters.Get.OldY,
                  ListOfParameters.Get.DateStart)
        {
        }
    }
}
