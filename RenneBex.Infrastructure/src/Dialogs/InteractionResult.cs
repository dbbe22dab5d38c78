namespace RenneBex.Infrastructure.Dialogs
{
    /// <summary>
    /// Specifies the button pressed by the user when the confirmation dialog is closed.
    /// </summary>
    public enum InteractionResult
    {
        /// <summary>
        /// default value.
        /// </summary>
        None,

        /// <summary>
        /// Okay
        /// </summary>
        Ok,

        /// <summary>
        /// No
        /// </summary>
        No,

        /// <summary>
        /// Yes
        /// </summary>
        Yes,

        /// <summary>
        /// Cancel
        /// </summary>
        Cancel,

        /// <summary>
        /// Continue
        /// </summary>
        Continue,

        /// <summary>
        /// Reload
        /// </summary>
        Reload
    }
}
