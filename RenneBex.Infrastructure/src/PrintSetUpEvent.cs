/*
 * Six Prism event types: four carry a PageSetUpModel payload and two carry a string. Each class is
 * its own channel, so publishers and subscribers must use the same type even where two names look
 * alike.
 */
using Prism.Events;
using RenneBex.Infrastructure.Setting;

namespace RenneBex.Infrastructure
{
    public class PageSetUPSettingEvent : PubSubEvent<PageSetUpModel>
    {
    }
    public class ActivitiesPageSetUPSettingEvent : PubSubEvent<PageSetUpModel>
    {
    }

    public class PageSetUPSettingSaveEvent : PubSubEvent<PageSetUpModel>
    {
    }

    public class ActivitiesPageSetUPSaveSettingEvent : PubSubEvent<PageSetUpModel>
    {
    }


    public class ProjectPageSetUPGetSettingEvent : PubSubEvent<string>
    {
    }

    public class ActivitiesPageSetUPGetSettingEvent : PubSubEvent<string>
    {
    }
}
