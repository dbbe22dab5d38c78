/*
 * Two Prism event types with a string payload, kept apart so project and activity subscribers get
 * separate channels.
 */
using Prism.Events;
using System.Windows.Controls;
using Infragistics.Windows.Reporting;

namespace RenneBex.Infrastructure
{
    public class LayoutProjectColumnVisibilityEvent : PubSubEvent<string>
    {
      
    }

    public class LayoutActivityColumnVisibilityEvent : PubSubEvent<string>
    {

    }
}
