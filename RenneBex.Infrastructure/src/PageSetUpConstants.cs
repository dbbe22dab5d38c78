/*
 * Key naming the stored page setup setting used for print preview.
 */
namespace RenneBex.Infrastructure
{
    public class PageSetUpConstants
    {
        #region PrintPreview
        public const string PageSetUpSetting = "PageSetUpSetting";
        #endregion PrintPreview
    }
}
