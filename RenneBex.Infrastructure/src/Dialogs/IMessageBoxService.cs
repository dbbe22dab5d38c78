namespace RenneBex.Infrastructure.Dialogs
{
    /// <summary>
    /// Represents a service able to show messages.
    /// </summary>
    public interface IMessageBoxService
    {
        /// <summary>
        /// Shows the specified message.
        /// </summary>
        /// <param name="title">The title of the message.</param>
        /// <param name="message">The message.</param>
        /// <returns>An value of the InteractionResult enum</returns>
        InteractionResult Show(string title, string message);

        /// <summary>
        /// Shows the specified message.
        /// </summary>
        /// <param name="title">The title of the message.</param>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons to show.</param>
        /// <returns>An value of the InteractionResult enum</returns>
        InteractionResult Show(string title, string message, MessageBoxButtons buttons);
    }
}
