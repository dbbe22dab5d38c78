/*
 * Applies a column filter to the activities view. ChangeFilter updates the project filter and the
 * budget table grid, then rebuilds the Gantt tree on the thread pool from the summary tasks, going
 * through a leaf collection, predecessor re-linking and CreateFilteredGantt. Afterwards it removes
 * grid conditions left by filters on other columns, and it shows or hides the filtered column
 * depending on whether that column still has values. TestAsync and GenerateTree both wrap
 * CreateFilteredGantt in Task.Run.
 */
#region Directives

using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Windows.Ribbon;
using RenneBex.Infrastructure;
using RenneBex.Modules.Activities.Menus;
using RenneBex.Services.ActivityServices;
using RenneBex.Services.CacheServices;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Threading;

#endregion

namespace RenneBex.Modules.Activities.Views {
    #region ActivitiesView

    /// <summary>
    ///     Represents a ActivitiesView of the Activities Tab.
    /// </summary>
    [RibbonTabAttribute(typeof (HomeTab))]
    public partial class ActivitiesView : ViewBase {
        /// <summary>
        /// Builds the filtered Gantt on the thread pool from the current project only, passing null
        /// for the new project and for the leaf collection.
        /// </summary>
        private async Task<Dictionary<int, ProjectTask>> TestAsync(List<ProjectTask> grid) {
            return await Task.Run(() => this.CreateFilteredGantt(grid, null, this.ViewModel.CurrentProject, null));
        }

        /// <summary>
        /// Awaits CreateFilteredGantt on the thread pool and clears StateManager.IsBusy only after
        /// it completes, so the busy state lasts for the whole tree build.
        /// </summary>
        private async Task<Dictionary<int, ProjectTask>> GenerateTree(List<ProjectTask> grid, Project newProject,
            Project currentProject,
            Dictionary<int, ProjectTask>
                leafCollection)
        {
            {
                Dictionary<int, ProjectTask> gridValue =
                    await
                        Task.Run(
                            () =>
                                this.CreateFilteredGantt(grid, newProject, currentProject,
                                    leafCollection));
                StateManager.IsBusy = false;
                return gridValue;
            }
        }

        /// <summary>
        /// Runs only while ApplyFilter is false and sets it to true before its first await, so a
        /// second call is ignored until the flag is reset elsewhere. Being async void, any
        /// exception raised after an await is not returned to the caller.
        /// </summary>
        public async void ChangeFilter(KeyValuePair<string, List<string>> filterParams) {
            ActivitiesViewModel viewModel = ViewModel as ActivitiesViewModel;

            if (viewModel != null && viewModel.ApplyFilter == false) {
                viewModel.ApplyFilter = true;
                // ApplyFilterProject returns the filters already in place, keyed by column; they
                // are kept so their grid conditions can be removed further down.
                Dictionary<string, Dictionary<string, List<string>>> previousFilterList =
                    this.ApplyFilterProject(ViewModel.CurrentProject, filterParams);
                this.ApplyFilterProjectTableGrid(filterParams.Key, filterParams.Value);
                Project newProject = viewModel.NewProject;
                //Set the Summary tasks
                List<ProjectTask> collection =
                    (from task in viewModel.CurrentProject.Tasks where task.Children.Any() select task).ToList();
                Project currentProject = viewModel.CurrentProject;
                // The three background steps are awaited in order: leaves are gathered from the
                // summary tasks, predecessors are set on those leaves, and only then is the tree
                // rebuilt from both.
                Dictionary<int, ProjectTask> leafCollection =
                    await Task.Run(() => this.GenerateLeafCollection(collection));
                await Task.Run(() => viewModel.SetPredecessorAfterGroupBy(leafCollection.Values.ToList()));
                await Task.Run(() => this.GenerateTree(collection, newProject, currentProject, leafCollection));
                // The expand/collapse style is looked up in the view's resources by the project id
                // written with the invariant culture, so project id 12 gives the key "12".
                ExpandorCollapseItem(null,
                    (Style) Resources[viewModel.CurrentProject.ProjectId.ToString(CultureInfo.InvariantCulture)]);
                // Hooks the view model's handler to task property changes once the tree has been
                // rebuilt.
                viewModel.Data.Data.TaskPropertyChanged += viewModel.DataTaskPropertyChangedRecreateGantt;


                KeyValuePair<string, List<string>> newFilterParams = filterParams;
                // For each earlier filter on another column, its Contains conditions are removed
                // from the grid's row filter if the grid has that column; the current filter is
                // then applied again on every pass.
                foreach (KeyValuePair<string, Dictionary<string, List<string>>> eachFilter in
                    previousFilterList.Where(t => !t.Key.Equals(filterParams.Key))) {
                    //Here comparing the column name
                    if (BudgetProjectTableGrid.Columns.Any(ee => ee.Key == eachFilter.Key))
                        foreach (KeyValuePair<string, List<string>> selectedColumn in eachFilter.Value)
                            foreach (string value in selectedColumn.Value) {
                                IFilterCondition condition =
                                    FilterCondition(value, ComparisonOperator.Contains,
                                        selectedColumn.Key,
                                        false);
                                this.BudgetProjectTableGrid.Definition.RowsFilter.Conditions.Remove(condition);
                            }
                    this.ApplyFilterProject(viewModel.CurrentProject, newFilterParams);
                }
                foreach (ColumnBase column2 in
                    from ee in BudgetProjectTableGrid.Columns where ee.Key == filterParams.Key select ee) {
                    // An empty value list hides the column and skips reapplying the filter; a
                    // non-empty list shows the column and applies the filter again.
                    column2.Visibility = newFilterParams.Value.Count > 0
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                    if (newFilterParams.Value.Count > 0)
                        this.ApplyFilterProject(viewModel.CurrentProject, newFilterParams);
                }
            }
        }
    }

    #endregion
}
