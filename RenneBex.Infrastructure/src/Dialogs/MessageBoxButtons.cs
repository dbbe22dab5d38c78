namespace RenneBex.Infrastructure.Dialogs
{
    /// <summary>
    /// Specifies the buttons that are displayed in a message box.
    /// </summary>
    public enum MessageBoxButtons
    {
        /// <summary>
        /// The message box displays a Ok button
        /// </summary>
        Ok,

        /// <summary>
        /// Same member as Ok, under the spelling most callers use.
        /// </summary>
        OK = Ok,

        /// <summary>
        /// The message box displays Ok and Cancel buttons. 
        /// </summary>
        OkCancel,

        /// <summary>
        /// The message box displays Yes and No buttons.
        /// </summary>
        YesNo,

        /// <summary>
        /// The message box displays Yes, No and Cancel buttons.
        /// </summary>
        YesNoCancel,

        /// <summary>
        /// The message box displays Continue and Reload buttons.
        /// </summary>
        ContinueReload
    }
}
