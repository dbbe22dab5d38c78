/*
 * Wraps the WPF MessageBox behind the program's own button and result enums, translating the
 * requested buttons in and the clicked result back out.
 */
using System.Windows;

namespace RenneBex.Infrastructure.Dialogs
{
    public class MessageBoxService : IMessageBoxService
    {
        /// <summary>
        /// Defaults to OK and Cancel buttons.
        /// </summary>
        public InteractionResult Show(string title, string message)
        {
            return Show(title, message, MessageBoxButtons.OkCancel);
        }

        public InteractionResult Show(string title, string message, MessageBoxButtons buttons)
        {
            MessageBoxButton messageBoxButton;
            switch(buttons)
            {
                case MessageBoxButtons.Ok:
                    messageBoxButton = MessageBoxButton.OK;
                    break;
                case MessageBoxButtons.OkCancel:
                    messageBoxButton = MessageBoxButton.OKCancel;
                    break;
                case MessageBoxButtons.YesNo:
                    messageBoxButton = MessageBoxButton.YesNo;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    messageBoxButton = MessageBoxButton.YesNoCancel;
                    break;
                // Any button value not listed falls back to a single OK button.
                default:
                    messageBoxButton = MessageBoxButton.OK;
                    break;
            }

            // MessageBox.Show takes the message before the caption, the reverse of this method's
            // parameter order.
            var result = MessageBox.Show(message, title, messageBoxButton);

            switch(result)
            {
                case MessageBoxResult.OK:
                    return InteractionResult.Ok;
                case MessageBoxResult.No:
                    return InteractionResult.No;
                case MessageBoxResult.Yes:
                    return InteractionResult.Yes;
                case MessageBoxResult.Cancel:
                    return InteractionResult.Cancel;
                // Any result not listed above, such as MessageBoxResult.None, maps to
                // InteractionResult.None.
                default:
                    return InteractionResult.None;
            }
        }
    }
}
