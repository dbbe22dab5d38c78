using System.Windows;

namespace RenneBex.Infrastructure.Dialogs
{
    /// <summary>
    /// Opens views by Prism navigation URI inside different dialog shells. Each method takes the
    /// URI of a registered view plus a caption. The variants differ only in the host chrome: one
    /// with a ribbon, one without, one modal, and one for filters. Login alone returns its window,
    /// so that the caller can wait on it or close it.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Gets the dialog instance.
        /// </summary>
        /// <returns></returns>
        FrameworkElement GetDialogInstance();

        /// <summary>
        /// Shows the ribbon dialog.
        /// </summary>
        /// <param name="navigationUri">The navigation URI.</param>
        /// <param name="dialogTitle">The dialog title.</param>
        void ShowRibbonDialog(string navigationUri, string dialogTitle);


        /// <summary>
        /// Shows the ribbon-less dialog.
        /// </summary>
        /// <param name="navigationUri">The navigation URI.</param>
        /// <param name="dialogTitle">The dialog title.</param>
        void ShowRibbonLessDialog(string navigationUri, string dialogTitle);

        /// <summary>
        /// Shows the modal dialog.
        /// </summary>
        /// <param name="navigationUri">The navigation URI.</param>
        /// <param name="dialogTitle">The dialog title.</param>
        void ShowModalDialog(string navigationUri, string dialogTitle);

        /// <summary>
        /// Shows the filter dialog.
        /// </summary>
        /// <param name="navigationUri">The navigation URI.</param>
        /// <param name="dialogTitle">The dialog title.</param>
        void ShowFilterDialog(string navigationUri, string dialogTitle);

        /// <summary>
        /// Shows the login dialog.
        /// </summary>
        /// <param name="navigationUri">The navigation URI.</param>
        /// <param name="dialogTitle">The dialog title.</param>
        /// <returns></returns>
        RibbonLessDialog ShowLoginDialog(string navigationUri, string dialogTitle);
    }
}
