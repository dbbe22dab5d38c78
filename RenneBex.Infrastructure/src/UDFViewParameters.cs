/*
 * Static string-keyed dictionaries share state across the process: one for UDF view parameters,
 * and for project ids a general dictionary plus a separate EPS dictionary; none is cleared here.
 */
using Prism.Events;
using System.Collections.Generic;

namespace RenneBex.Infrastructure
{
    public class UDFViewParameters
    {
        #region Fields

        public static Dictionary<string, object> parametersLookup = new Dictionary<string, object>();

        #endregion Fields
    }

    public class UDFProjectIdsParameters
    {
        #region Fields

        public static Dictionary<string, object> parametersLookup = new Dictionary<string, object>();
        public static Dictionary<string, object> epsParametersLookup = new Dictionary<string, object>();
        #endregion Fields
    }
}
