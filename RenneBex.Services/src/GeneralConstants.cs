namespace RenneBex.Services
{
    /// <summary>
    /// Numbers the readers use as indexes and limits.
    /// </summary>
    public static class GeneralConstants
    {
        public const int NoCommandTimeout = 0;
        public const int ResourceNamePartIndex = 1;
        public const int AssignmentResourceSegmentIndex = 6;
    }
}
