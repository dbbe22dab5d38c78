/*
 * Provides one process-wide dictionary, empty at start, from string keys to objects; callers must
 * cast values themselves.
 */
using System;
using System.Collections.Generic;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Editors;

namespace RenneBex.Modules.Activities
{
    public class ViewParameters
    {
        public static Dictionary<String, Object> parametersLookup = new Dictionary<string, object>();
    }
}
