/*
 * Two static string-keyed dictionaries, one for layout view and one for page setup view
 * parameters, each shared by all callers for the life of the process.
 */
using Prism.Events;
using System.Collections.Generic;

namespace RenneBex.Infrastructure
{
    public class LayoutViewParameter
    {
        #region Fields

        public static Dictionary<string, object> lookup = new Dictionary<string, object>();

        #endregion Fields
    }

    public class PageSetUpViewParameter
    {
        #region Fields

        public static Dictionary<string, object> lookup = new Dictionary<string, object>();

        #endregion Fields
    }
}
