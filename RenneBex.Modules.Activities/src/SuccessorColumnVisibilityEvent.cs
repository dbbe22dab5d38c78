using System.Collections.Generic;
using Prism.Events;

namespace RenneBex.Modules.Activities
{
    /// <summary>
    /// Carries the successor column visibility settings, kept separate from the predecessor event.
    /// </summary>
    public class SuccessorColumnVisibilityEvent : PubSubEvent<Dictionary<string, string>>
    {
    }
}
