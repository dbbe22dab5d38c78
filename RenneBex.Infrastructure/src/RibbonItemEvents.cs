/*
 * Two Prism events carrying a Boolean payload, each a separate channel in the event aggregator.
 */
using Prism.Events;
using System;

namespace RenneBex.Infrastructure
{
    public class ProjectEnableExportRibbonItem : PubSubEvent<Boolean>
    { }

    public class ActivityEnableExportRibbonItem : PubSubEvent<Boolean>
    {
    }
}
