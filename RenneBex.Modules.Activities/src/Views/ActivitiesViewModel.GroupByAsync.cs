/*
 * Rebuilds the activities Gantt project from the rows of a grouped XamGrid.
 * SetGroupByActivityAsync walks the grid rows, then builds leaf tasks, the grouped task tree and
 * predecessor links on background tasks, one after another, between BeginLoadData and EndLoadData.
 * It then sets the project span, assigns the same project to Project and ProjectBeforeFilter,
 * rebuilds the task collection and re-publishes the active column filters. SetGanttDateFormat
 * loads the date format setting and applies one ProjectSettings object to both project references.
 * StateManager.IsBusy is raised at the start and cleared on both success and failure.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using RenneBex.Infrastructure;
using RenneBex.Services;
using RenneBex.Business;
using System.Data;
using Microsoft.Practices.Unity;
using System.Windows.Input;
using System.Windows;
using Prism.Regions;
using Microsoft.Win32;
using Infragistics.Documents.Excel;
using System.Windows.Controls;

using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using System.Threading.Tasks;
using System.Reflection;

using Infragistics;
using RenneBex.Business.Projects;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Editors;
using System.Diagnostics;
using RenneBex.Infrastructure.Setting;

using Prism.Logging;

#endregion

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// ActivitiesViewModel
    /// </summary>
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        #region Methods

        #region Private Methods

        private async void SetGroupByActivityAsync(XamGrid dataGrid)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                StateManager.IsBusy = true;
                // The finish-week grouping flag is cleared before and after the build, so this
                // path always ends in activity grouping.
                IsGroupByFinishWeek = false;
                // Filled by GetRowsList with a group model for each row it visits, and read later
                // by CreateGroupByGantt to shape the tree.
                Dictionary<Row, GroupByRowModel> rowDict = new Dictionary<Row, GroupByRowModel>();
                List<ExtendedProjectTask> extendedLeafTaskCollection = new List<ExtendedProjectTask>();
                List<Row> rowCollection = new List<Row>();
                var project = new Infragistics.Controls.Schedules.Project();
                var projectTaskList = new List<ProjectTask>();
                // Only the top-level rows are enumerated here; GetRowsList receives each one along
                // with the shared dictionary and leaf list.
                foreach (var element in dataGrid.Rows)
                {
                    GetRowsList(element, rowDict, extendedLeafTaskCollection);
                    rowCollection.Add(element);
                }

                // Task loading is opened before any background step runs and closed only after
                // start and finish dates are set.
                project.BeginLoadData();

                // The three awaits run in sequence because each depends on the one before: leaf
                // tasks must exist before the grouped tree and the predecessor links can use them.
                var leafCollection = await Task.Run(() => CreateLeafCollectionAsync(extendedLeafTaskCollection));
                // Receives the new project and the leaf collection; the list it returns is not
                // read here.
                await Task.Run(() => CreateGroupByGanttAsync(rowCollection, rowDict, project, leafCollection));
                await Task.Run(() => this.SetPredecessorsAsync(leafCollection));
                this.SetStartFinishDates(project.RootTask);
                IsGroupByFinishWeek = false;
                project.EndLoadData();

                // If the root has no child tasks, Min throws, and the catch block logs the
                // exception and clears the busy flag.
                project.Start = Convert.ToDateTime(project.RootTask.Tasks.Min(t => t.Start));
                project.Finish = Convert.ToDateTime(project.RootTask.Tasks.Max(t => t.Finish));

                this.Project = project;
                // Both properties now point to the same instance, so the settings applied below
                // affect a single object.
                this.ProjectBeforeFilter = project;
                TaskSettingHelper.SetTaskSetting(Project);
                TaskSettingHelper.SetTaskSetting(ProjectBeforeFilter);

                projectTaskList.Clear();
                exportExcelLeafCollection.Clear();
                FieldIdDictionary.Clear();

                this.CreateTaskCollection(this.Project.RootTask.Tasks);

                var dictionary = this.GetActivityFilter();
                // Filter values taken from the previous grid are sent through ClearColumnFilter,
                // leaving out the Id entry.
                if (dictionary != null && dictionary.Count > 0)
                {
                    if (dictionary.ContainsKey("Id"))
                    {
                        dictionary.Remove("Id");
                    }
                    this._eventAggregator.GetEvent<ClearColumnFilter>().Publish(dictionary);
                }
                // Not awaited, because it is async void, so the format may be applied after IsBusy
                // has already been cleared.
                this.SetGanttDateFormat();
                StateManager.IsBusy = false;
            }
            catch (Exception ex)
            {
                StateManager.IsBusy = false;
                // The full exception text is logged at high priority; nothing is rethrown to the
                // caller.
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            // Runs after both the success and the failure path, so elapsed time is logged in
            // either case.
            stopwatch.Stop();
            this._logger.Log(string.Format("Group by Time : {0} sec", stopwatch.Elapsed.TotalSeconds), Category.Info, Priority.High);
        }

        /// <summary>
        /// Creates the leaf collection on a background thread.
        /// </summary>
        /// <param name="taskCollection">The task collection.</param>
        /// <returns></returns>
        private async Task<List<ProjectTask>> CreateLeafCollectionAsync(List<ExtendedProjectTask> taskCollection)
        {
            // The synchronous builder is wrapped in Task.Run, and the caller wraps this method in
            // Task.Run again.
            var leafCollection = await Task.Run(() => this.CreateLeafCollection(taskCollection));
            return leafCollection;
        }

        /// <summary>
        /// Sets the predecessors on a background thread.
        /// </summary>
        /// <param name="taskCollection">The task collection.</param>
        /// <returns></returns>
        private async Task<List<ProjectTask>> SetPredecessorsAsync(List<ProjectTask> taskCollection)
        {
            // ConfigureAwait(false) skips the return to the calling context, which is harmless
            // because the continuation only returns the list.
            var predecessorCollection = await Task.Run(() => this.SetPredecessors(taskCollection)).ConfigureAwait(false);
            return predecessorCollection;
        }

        /// <summary>
        /// Creates the group by gantt on a background thread.
        /// </summary>
        /// <param name="rowCollection">The row collection.</param>
        /// <param name="rowDict">The row dict.</param>
        /// <param name="project">The project.</param>
        /// <param name="taskCollection">The task collection.</param>
        /// <returns></returns>
        private async Task<List<ProjectTask>> CreateGroupByGanttAsync(List<Row> rowCollection, Dictionary<Row, GroupByRowModel> rowDict, Infragistics.Controls.Schedules.Project project, List<ProjectTask> taskCollection)
        {
            var groupByCollection = await Task.Run(() => this.CreateGroupByGantt(rowCollection, rowDict, project, taskCollection));
            return groupByCollection;
        }

        private async void SetGanttDateFormat()
        {
            var dateStringFormat = "";
            await Task.Run(() =>
            {
                var displayFormats = this.GetGanttDisplayFormatSetting(Types.ActivityDateFormat);

                if (displayFormats != null)
                {
                    var minimumFormatSetting = displayFormats.Where(ee => ee.Key == "ActivityDateFromatKey").FirstOrDefault();
                    // A matching entry with an empty value leaves the format at its initial empty
                    // string.
                    if (!string.IsNullOrEmpty(minimumFormatSetting.Value))
                    {
                        dateStringFormat = minimumFormatSetting.Value;
                    }
                }

            });

            // One settings object is shared by both references, and each reference is assigned
            // only when it is non-null.
            var settings = new ProjectSettings();
            settings.DateStringFormat = dateStringFormat;
            if (this.Project != null)
            {
                this.Project.Settings = settings;
            }

            if (this.ProjectBeforeFilter != null)
            {
                this.ProjectBeforeFilter.Settings = settings;
            }
        }

        #endregion

        #endregion
    }
}
