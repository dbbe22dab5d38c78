using System;

namespace RenneBex.Infrastructure.Dialogs
{
    /// <summary>
    /// Interface for the dialog view models.
    /// </summary>
    public interface IDialogAware
    {
         /// <summary>
        /// Occurs when [request close].
        /// </summary>
        event Action RequestClose;
        /// <summary>
        /// Determines whether this instance [can close dialog].
        /// </summary>
        /// <returns></returns>
        bool CanCloseDialog();
               
    }
}
