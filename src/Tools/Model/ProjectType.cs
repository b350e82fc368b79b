namespace Zenvavan.TalvaVel.Tools.Model
{
    public enum ProjectType
    {
        Undefined,
        Residential,
        Industral,
        Project,
    }
}
