namespace Zenvavan.TalvaVel.Tools.Area.Model
{
    /// <summary>
    /// An area plan offered for a sheet.
    /// </summary>
    public class Item
    {
        public int Id { get; set; }

        public bool IsSelect { get; set; }
    }
}
