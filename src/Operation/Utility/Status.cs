namespace Zenvavan.Operation.Utility
{
    /// <summary>
    /// What an operation answers once it has run.
    /// </summary>
    public sealed class Status
    {
        private static readonly Status run = new Status();

        private Status()
        {
        }

        public static Status Run()
        {
            return run;
        }
    }
}
