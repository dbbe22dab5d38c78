/*
 * Static settable properties hold one shared event aggregator, dialog service and logger for code
 * that cannot receive them by injection; each stays null until something assigns it.
 */
using Prism.Events;
using Prism.Logging;
using RenneBex.Infrastructure.Dialogs;
using System.Windows;

namespace RenneBex.Infrastructure
{
    //Static access to eventmanager
    public class EventGetter
    {
        #region Fields

        public static IEventAggregator _EventAggregator { get; set; }

        public static IDialogService _DialogService { get; set; }
        public static ILoggerFacade _Logger { get; set; }

        #endregion Fields
    }
}
