/*
 * One static string-keyed dictionary shares unit type view parameters across the whole process.
 */
using Prism.Events;
using System.Collections.Generic;

namespace RenneBex.Infrastructure
{
    public class UnitTypeViewParameters
    {
        #region Fields

        public static Dictionary<string, object> parametersLookup = new Dictionary<string, object>();

        #endregion Fields
    }
}
