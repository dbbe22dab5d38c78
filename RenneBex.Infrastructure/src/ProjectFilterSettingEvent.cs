/*
 * Prism event types: three share a two-level dictionary payload that maps a string key to an inner
 * dictionary of string keys and string lists, one carries a string and one carries a Boolean.
 */
using Prism.Events;
using System;
using System.Collections.Generic;

namespace RenneBex.Infrastructure
{
    public class ProjectFilterSettingEvent : PubSubEvent<Dictionary<string, Dictionary<string, List<string>>>>
    {
    }
    public class SetProjectFilterSettingEvent : PubSubEvent<Dictionary<string, Dictionary<string, List<string>>>>
    { }
    public class ActivityFilterSettingEvent : PubSubEvent<Dictionary<string, Dictionary<string, List<string>>>>
    {
    }


    public class ClearProjectFilterEvent : PubSubEvent<string>
    {
    }
    public class SelectFirstNodeEvent : PubSubEvent<Boolean>
    {
    }
}
