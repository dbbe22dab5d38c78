namespace RenneBex.Services
{
    /// <summary>
    /// Numbers the readers use as indexes and limits.
    /// </summary>
    public static class GeneralConstants
    {
        public const int ZERO = 0;
        public const int ONE = 1;
        public const int SIX = 6;
    }
}
