/*
 * Title strings for the project and the activity print previews.
 */
namespace RenneBex.Infrastructure
{
    public class PrintConstants
    {
        #region PrintConstants
        public const string ProjectPrintPreview = "Print Preview";
        public const string ActivityPrintPreview = "Activities Print Preview";
        #endregion PrintConstants
    }
}
