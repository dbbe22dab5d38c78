/*
 * Prism event type with a string payload; the view model publishes the constant "Print" on it.
 */
using System.Windows;
using Prism.Events;

namespace RenneBex.Modules.Activities
{
    public class ActivitiesPrintGanttEvent : PubSubEvent<string>
    {
    }
}
