/*
 * Drives the projects tree through the event aggregator the way the other screens do, and checks
 * what reaches the Gantt. Two subscriptions capture the project published for the Gantt and the
 * node whose activities are loaded, and GanttProjects reads project IDs from that captured
 * project. The test loads two .xer files, opens them, filters and clears by ProjectID, exports a
 * worksheet, then closes one and then all, rereading the saved tree after each close. Opening and
 * refresh run on the thread pool, so each step polls with Until before asserting.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Controls.Schedules;
using Infragistics.Documents.Excel;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Modules.Projects;
using RenneBex.Modules.Projects.Views;
using RenneBex.Services;
using Xunit;

namespace RenneBex.Tests.Projects
{
    [Collection("AppData")]
    public class OpenProjectsTests : ProjectsTestBase
    {
        /// <summary>
        /// Last project published on CallGanntChartViewEvent; null until the first publish.
        /// </summary>
        private Project gantt;
        /// <summary>
        /// Node passed with the last LoadActivitiesEvent.
        /// </summary>
        private NavigationItem activitiesOf;

        // The other ends the program gives these events: ProjectsView (the Gantt) and the Shell.
        private void ShowInGantt(Project project) { gantt = project; }
        private void LoadActivities(NavigationItem open) { activitiesOf = open; }

        private string[] GanttProjects()
        {
            // With no project yet, or no child under the root task, this yields an empty array, so
            // Until can poll Length == n from the start.
            var root = gantt == null ? null : gantt.RootTask.Tasks.FirstOrDefault();
            return root == null ? new string[0] : root.Tasks.Select(t => t.ProjectID).ToArray();
        }

        [Fact]
        public async Task OpenedProjectsShowInTheGanttAreFilteredExportedAndClosed()
        {
            // Subscribed before the tree starts and files are added, so no publish from those
            // steps is missed.
            Events.GetEvent<CallGanntChartViewEvent>().Subscribe(ShowInGantt);
            Events.GetEvent<LoadActivitiesEvent>().Subscribe(LoadActivities);
            var tree = Start();
            Events.GetEvent<AddXERFilesToFilesEvent>().Publish(Picked(WriteXer(Dir, "Plant.xer", "PLANT", 101)));
            Events.GetEvent<AddXERFilesToFilesEvent>().Publish(Picked(WriteXer(Dir, "Road.xer", "ROAD", 102)));
            var files = tree.FilesNavigationItem.Items;

            // Double-click on one, the Open menu on the other.
            tree.DoublClickNode(files[0]);
            // Waiting for the first open before the second fixes the order, which the PLANT, ROAD
            // assertion depends on.
            await Until(() => GanttProjects().Length == 1);
            tree.OpenAllFolderCommand.Execute(files[1]);
            await Until(() => GanttProjects().Length == 2);
            Assert.Equal(new[] { "PLANT", "ROAD" }, GanttProjects());
            Assert.Equal(new[] { NodeTypes.Open_File, NodeTypes.Open_File }, tree.OpenNavigationItem.Items.Select(t => ((ProjectsItem)t.DataItem).NodeType).ToArray());
            Assert.Same(tree.OpenNavigationItem, activitiesOf);

            // Column filter (GanttFilterView OK, then Clear Filter).
            Events.GetEvent<SetProjectFilterParametres>().Publish(new KeyValuePair<string, List<string>>("ProjectID", new List<string> { "ROAD" }));
            // Filtering ProjectID to ROAD republishes a Gantt with one project left.
            await Until(() => GanttProjects().Length == 1);
            Assert.Equal(new[] { "ROAD" }, GanttProjects());
            Events.GetEvent<ClearProjectFilterEvent>().Publish("ProjectID");
            await Until(() => GanttProjects().Length == 2);
            Assert.Equal(new[] { "PLANT", "ROAD" }, GanttProjects());

            // Export to Excel: the Gantt's rows under the shown columns.
            var view = new ProjectsViewModel(Events, null, new ProjectsService(Logger), new ProjectReaderService(Logger), Logger);
            view.SetProject(gantt);
            Worksheet sheet = view.CreateExportWorkbook().Worksheets[0];
            Assert.Equal(ProjectGanttColumnParameters.columnSettingLookup["PROJECT_NAME"].Name, sheet.Rows[0].Cells[0].Value);
            // Row 4 being null means the export holds exactly three rows under the header: the
            // Open node and the two files.
            Assert.Equal(new object[] { "Open", "Plant.xer", "Road.xer", null }, Enumerable.Range(1, 4).Select(r => sheet.Rows[r].Cells[0].Value));

            // Close one (its Close menu), then Close All; the tree is saved each time.
            Events.GetEvent<DeleteOpenFolderEvent>().Publish(tree.OpenNavigationItem.Items[0]);
            await Until(() => GanttProjects().Length == 1);
            Assert.Equal(new[] { "ROAD" }, GanttProjects());
            // A new ProjectsService reads the saved file: root 0 is Projects, its child 0 is Open,
            // whose children are the open files.
            Assert.Equal("Road.xer", Assert.Single(new ProjectsService(Logger).GetProjectsItems()[0].Children[0].Children).Caption);
            // Not awaited: the assertions right after expect Close All to empty the tree before
            // Publish returns.
            Events.GetEvent<DeleteNodesUnderOpenNavItemEvent>().Publish(string.Empty);
            Assert.Empty(tree.OpenNavigationItem.Items);
            Assert.Empty(new ProjectsService(Logger).GetProjectsItems()[0].Children[0].Children);
        }
    }
}
