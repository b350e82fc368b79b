namespace Zenvavan.Service
{
    /// <summary>
    /// Tokens of the messages that tell the views what to update.
    /// </summary>
    public enum UpdateType
    {
        Cost,
    }
}
