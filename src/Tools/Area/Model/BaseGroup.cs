namespace Zenvavan.TalvaVel.Tools.Area.Model
{
    /// <summary>
    /// A group of area plans of one area scheme.
    /// </summary>
    public class BaseGroup
    {
        public int AreaSchemeId { get; set; }

        public string SchemeName { get; set; }

        public string Name { get; set; }

        public int Order { get; set; }
    }
}
