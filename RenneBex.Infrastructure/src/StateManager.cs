/*
 * Keeps one app-wide busy flag and raises IsBusyChange only when the value actually changes;
 * setting the same value again raises nothing.
 */
using System;

namespace RenneBex.Infrastructure
{
    public static class StateManager
    {
        public delegate void IsBusyHandler(object sender, EventArgs e);

        // Define the event.
        public static event IsBusyHandler IsBusyChange;

        private static Boolean _IsBusy;

        public static Boolean IsBusy
        {
            get { return _IsBusy; }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;

                    // The local copy means the null check and the call see the same delegate.
                    // Handlers get null sender and args, so they must read IsBusy themselves.
                    IsBusyHandler handler = IsBusyChange;
                    if (handler != null)
                    {
                        handler(null, null);
                    }
                }
            }
        }
    }
}
