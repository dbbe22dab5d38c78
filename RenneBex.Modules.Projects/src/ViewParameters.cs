/*
 * Holds one shared, initially empty, string-keyed object dictionary that any code can use.
 */
using System.Collections.Generic;

namespace RenneBex.Modules.Projects
{
    public class ViewParameters
    {   public static Dictionary<string, object> parametersLookup = new Dictionary<string, object>();        
    }
}
