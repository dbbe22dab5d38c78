/*
 * Tests the Files branch of the Projects tree through the helpers of ProjectsTestBase. Each test
 * publishes an add-files event on the shared aggregator, checks the tree's items, and then calls
 * Start with a new EventAggregator to play the next application start, which reads the saved tree
 * back. Status is checked on that reload: Current for an unchanged file, and OutDated once the
 * file's last write time is later. Refresh is expected to reload the file and save it as Current
 * again. The "AppData" collection stops xUnit from running these tests in parallel with others
 * that use the same application data.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Prism.Logging;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Modules.Projects;
using RenneBex.Services;
using RenneBex.Tests.Services;
using Xunit;

namespace RenneBex.Tests.Projects
{
    [Collection("AppData")]
    public class ProjectsTreeTests : ProjectsTestBase
    {
        /// <summary>
        /// A plain cast, so an item whose DataItem is not a ProjectsItem throws
        /// InvalidCastException.
        /// </summary>
        private static ProjectsItem Data(NavigationItem item)
        {
            return (ProjectsItem)item.DataItem;
        }

        [Fact]
        public void LoadedXerFilesAreSavedInTheTreeAndReadBackAtTheNextStart()
        {
            var tree = Start();
            Assert.Equal("Open", tree.OpenNavigationItem.Caption);
            Assert.Equal("Files", tree.FilesNavigationItem.Caption);

            // The load dialog's OK: a file, then a folder holding two .xer files.
            string plant = WriteXer(Dir, "Plant.xer", "PLANT", 101);
            string site = Directory.CreateDirectory(Path.Combine(Dir, "Site")).FullName;
            WriteXer(site, "Rail.xer", "RAIL", 102);
            WriteXer(site, "Road.xer", "ROAD", 103);
            // The first event adds a single file. The second passes the folder, whose .xer files
            // should appear only as children of the folder node.
            Events.GetEvent<AddXERFilesToFilesEvent>().Publish(Picked(plant));
            Events.GetEvent<AddXERFilesToFilesEvent>().Publish(Picked(site, folder: true));

            // Each loaded once: the folder's files only under the folder.
            Assert.Equal(new[] { "Plant.xer", "Site" }, tree.FilesNavigationItem.Items.Select(t => t.Caption));
            // Ordered before comparing, because the two file nodes under the folder are not
            // compared in a fixed order.
            Assert.Equal(new[] { "Rail.xer", "Road.xer" }, tree.FilesNavigationItem.Items[1].Items.Select(t => t.Caption).OrderBy(t => t));

            // A new aggregator gives the second tree its own events, as a fresh start would. What
            // it shows comes only from the saved tree.
            var next = Start(new EventAggregator());
            var files = next.FilesNavigationItem.Items;
            Assert.Equal(new[] { "Plant.xer", "Site" }, files.Select(t => t.Caption));
            ProjectsItem read = Data(files[0]);
            Assert.Equal("PLANT", read.Project_ID);
            Assert.Equal(ProjectTypes.XER, read.ProjectType);
            Assert.Equal(NodeTypes.Files_File, read.NodeType);
            Assert.Equal(plant, read.Path);
            Assert.Equal(new DateTime(2024, 1, 2, 8, 0, 0), read.Planned_Start_Date);
            // Checks the lone file and each child of the folder. The folder node itself is not
            // checked.
            Assert.All(files.SelectMany(t => t.Items).Concat(new[] { files[0] }), t => Assert.Equal(StatusTypes.Current, Data(t).StatusType));
            Assert.Equal(new[] { "RAIL", "ROAD" }, files[1].Items.Select(t => Data(t).Project_ID).OrderBy(t => t));

            // A file changed since it was loaded is outdated at the next start (its Refresh menu).
            File.SetLastWriteTime(plant, DateTime.Now.AddHours(1));
            // A last write time one hour ahead makes the file newer than its load, so the next
            // start marks it OutDated.
            Assert.Equal(StatusTypes.OutDated, Data(Start(new EventAggregator()).FilesNavigationItem.Items[0]).StatusType);
        }

        [Fact]
        public void AnMsProjectXmlIsLoadedAndSaved()
        {
            string path = Path.Combine(Dir, "Bridge.xml");
            File.WriteAllText(path, @"<?xml version=""1.0""?>
<Project xmlns=""http://schemas.microsoft.com/project""><Name>Bridge</Name>
  <Tasks><Task><UID>0</UID><ID>0</ID><Name>Bridge</Name><OutlineLevel>0</OutlineLevel><Start>2024-03-04T08:00:00</Start><Finish>2024-03-08T17:00:00</Finish></Task></Tasks>
</Project>");
            Start();
            // An .xml project is published through the MPP event and is expected to be saved with
            // type MPP.
            Events.GetEvent<AddMPPFilesToFilesEvent>().Publish(Picked(path));

            // Single also checks that the one loaded file is the only item under Files.
            ProjectsItem read = Data(Start(new EventAggregator()).FilesNavigationItem.Items.Single());
            Assert.Equal("Bridge.xml", read.Caption);
            Assert.Equal(ProjectTypes.MPP, read.ProjectType);
            Assert.Equal(NodeTypes.Files_File, read.NodeType);
            Assert.Equal(StatusTypes.Current, read.StatusType);
        }

        [Fact]
        public async Task RefreshReloadsAnOutdatedXer()
        {
            string plant = WriteXer(Dir, "Plant.xer", "PLANT", 101);
            Start();
            Events.GetEvent<AddXERFilesToFilesEvent>().Publish(Picked(plant));
            // Same file name and project number but a new ID, so the reload can be told apart from
            // the first load.
            WriteXer(Dir, "Plant.xer", "PLANT2", 101);
            // Moving the time ahead makes the file read as changed even if the rewrite falls
            // within the timestamp's resolution.
            File.SetLastWriteTime(plant, DateTime.Now.AddHours(1));

            var tree = Start(new EventAggregator());
            var outdated = tree.FilesNavigationItem.Items.Single();
            Assert.Equal(StatusTypes.OutDated, Data(outdated).StatusType);
            tree.RefreshFolderCommand.Execute(outdated);
            // Refresh finishes in the background, so the test waits until the saved tree holds
            // PLANT2 and the state manager is no longer busy.
            await Until(() => Saved().Any(t => t.Project_ID == "PLANT2") && !StateManager.IsBusy);

            ProjectsItem reloaded = Data(Start(new EventAggregator()).FilesNavigationItem.Items.Single());
            Assert.Equal("PLANT2", reloaded.Project_ID);
            Assert.Equal(StatusTypes.Current, reloaded.StatusType);
        }

        /// <summary>The Files items in the saved tree (none while the file is being written).</summary>
        private ProjectsItem[] Saved()
        {
            var projects = new ProjectsService(Logger);
            // Index 1 of the root is the Files branch (index 0 is Projects). Load returns false
            // while the file is being written, which gives an empty array and makes Until poll
            // again.
            return projects.Load() ? projects.ProjectRoot[1].Children.ToArray() : new ProjectsItem[0];
        }

        [SqliteFact]
        public void AFolderOfP6DatabasesShowsTheFilesThatHoldProjects()
        {
            var tree = Start();
            string site = Directory.CreateDirectory(Path.Combine(Dir, "Site")).FullName;
            // The disposable test class only supplies a P6 database, which is copied twice before
            // it is disposed.
            using (var p6 = new SqliteP6ReaderTests())
            {
                string file = p6.CreateP6File();
                File.Copy(file, Path.Combine(site, "Plant.db"));
                File.Copy(file, Path.Combine(site, "Empty.db"));
            }
            // A P6 database that holds no project yet.
            using (var conn = new SQLiteConnection("Data Source=" + Path.Combine(site, "Empty.db")))
            using (var cmd = new SQLiteCommand("DELETE FROM PROJWBS; DELETE FROM PROJECT", conn.OpenAndReturn()))
                cmd.ExecuteNonQuery();
            Events.GetEvent<AddSQLiteFilesToFilesEvent>().Publish(Picked(site, folder: true));

            // Empty.db has had its PROJECT and PROJWBS rows removed, so the folder should list
            // only Plant.db.
            NavigationItem folder = Assert.Single(tree.FilesNavigationItem.Items);
            Assert.Equal("Site Plant.db", folder.Caption + " " + Assert.Single(folder.Items).Caption);
        }

        [Fact]
        public void TheLoadRibbonFindsAPortfolioUnderProjects()
        {
            var load = new LoadButton(Events, new ProjectsService(Logger), Logger);
            Assert.False(load.PortfolioExists);

            // A portfolio as ProjectAddNewFolderView's OK adds it: a Folder under the Projects root.
            var projects = new ProjectsService(Logger);
            // The folder is added under index 0, the Projects root, and saved, so the next
            // ProjectsService reads it from disk.
            projects.GetProjectsItems()[0].Children.Add(new ProjectsItem { Caption = "North", NodeType = NodeTypes.Folder, NodeId = Guid.NewGuid().ToString() });
            projects.Save();
            Assert.True(new LoadButton(Events, new ProjectsService(Logger), Logger).PortfolioExists);
        }

        /// <summary>The ribbon's Load, which asks IsPortfolioExist before offering a portfolio.</summary>
        private sealed class LoadButton : ProjectsViewModelBase
        {
            public LoadButton(IEventAggregator events, IProjectsService projects, ILoggerFacade logger)
                : base(events, null, projects, null, logger)
            {
                // Loads the items before PortfolioExists calls IsPortfolioExist on them.
                projects.GetProjectsItems();
            }

            public bool PortfolioExists
            {
                get { return IsPortfolioExist(); }
            }
        }
    }
}
