/*
 * Prism pub/sub events that carry dashboard actions between the command view model and the OLAP
 * panel's code-behind; the payload is an action string or an OlapModel.
 */
using RenneBex.Infrastructure;
using Prism.Events;
using C1.WPF.Olap;

namespace RenneBex.Modules.Dashboard
{
    public class ClearDashboard : PubSubEvent<string> { }

    public class ConfigPivot : PubSubEvent<OlapModel> { }

    public class ConfigReport : PubSubEvent<OlapModel> { }

    public class PrintDashboard : PubSubEvent<string> { }

    public class UpdateDashboardData : PubSubEvent<string> { }

    public class ClearPivot : PubSubEvent<string> { }
}
