namespace RenneBex.Infrastructure.Dialogs
{
    /// <summary>
    /// Base interface for showing dialogs that are based on a Navigation Uri.
    /// </summary>
    public interface IDialog
    {
        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        double Left { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        double Top { get; set; }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();

        /// <summary>
        /// Shows this instance.
        /// </summary>
        void Show();
    }
}
