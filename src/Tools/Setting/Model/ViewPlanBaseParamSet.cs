using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Parameter = Zenvavan.TalvaVel.Tools.Model.Parameter.Parameter;

namespace Zenvavan.TalvaVel.Tools.Setting.Model
{
    /// <summary>
    /// The view parameters of a project type's area plans.
    /// </summary>
    public class ViewPlanBaseParamSet : BaseParamSet
    {
        public ViewPlanBaseParamSet(ProjectType projectType) : base(Definitions(projectType))
        {
        }

        private static Parameter[] Definitions(ProjectType projectType)
        {
            ListOfParameters list = ListOfParameters.Get;
            switch (projectType)
            {
                case ProjectType.Residential:
                    return new[] { list.CacheNameFloor, list.CacheNumberBuilding, list.CacheFloorElevation, list.CacheAltitude0Level, list.OldX, list.OldY };
                case ProjectType.Industral:
                    return new[] { list.CacheNameFloor, list.CacheFloorElevation, list.CacheIsUnderground, list.CacheNameBuilding };
                case ProjectType.Project:
                    return new[] { list.CacheNameFloor, list.CacheNumberBuilding, list.CacheFloorElevation, list.CacheIsUnderground };
                default:
                    return new Parameter[0];
            }
        }
    }
}
