/*
 * A ProjectTask that owns a collection of child tasks of its own type, so tasks can nest to any
 * depth.
 */
using Infragistics.Controls.Schedules;
using System.Collections.ObjectModel;

namespace RenneBex.Infrastructure
{
    public class XamDataGridTask : ProjectTask
    {
        /// <summary>
        /// Starting with an empty observable collection means TaskCollection is not null after
        /// construction, and changes to it raise collection notifications for bound views.
        /// </summary>
        public XamDataGridTask()
        {
            TaskCollection = new ObservableCollection<XamDataGridTask>();
        }
        public ObservableCollection<XamDataGridTask> TaskCollection { set; get; }
    }
}
