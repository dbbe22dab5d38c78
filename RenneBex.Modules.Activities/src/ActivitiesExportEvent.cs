/*
 * Prism event type with a string payload; the activities view model publishes "ExportList" or
 * "ExportToExcelPlanPortfolio" on it.
 */
namespace RenneBex.Modules.Activities
{
    public class ActivitiesExportEvent : Prism.Events.PubSubEvent<string>
    {
    }
}
