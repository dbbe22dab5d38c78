/*
 * One process-wide dictionary, keyed by string, shares filter view parameters between callers;
 * entries stay until removed.
 */
using System.Collections.Generic;
using Prism.Events;

namespace RenneBex.Infrastructure
{
  public  class FilterViewParameters
    {
        #region Fields

        public static Dictionary<string, object> parametersLookup = new Dictionary<string, object>();

        #endregion Fields
    }
}
