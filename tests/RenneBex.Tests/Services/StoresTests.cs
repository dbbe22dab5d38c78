/*
 * DataManager's local store for tasks and users is exercised, along with ProjectReaderService's
 * SQL Server connection-string checks, which need no server. For each StoresTests instance,
 * AppDataFiles sets the store's file aside, and Dispose restores it and clears PortfolioUser's
 * static connection string. The AppData collection keeps these tests from running in parallel with
 * other tests using those files. Activity builds tasks as the readers hand them over. Results read
 * back through GetTasks are compared as sorted strings, so the order the store returns does not
 * matter.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using Infragistics.Controls.Schedules;
using RenneBex.Business.DBModels;
using RenneBex.Business.Projects;
using RenneBex.Services;
using Xunit;

namespace RenneBex.Tests.Services
{
    /// <summary>
    /// The local store "PortfolioDb" (ImportDBContext on SQLite in the user's application data): its file is moved
    /// aside for each test and put back after it.
    /// </summary>
    [Collection("AppData")]
    public class StoresTests : IDisposable
    {
        /// <summary>
        /// A new test-class instance is made for each test, so every test starts with its own
        /// set-aside store file.
        /// </summary>
        private readonly AppDataFiles owned = new AppDataFiles("PortfolioDb.sqlite");
        private readonly RecordingLogger logger = new RecordingLogger();

        public void Dispose()
        {
            owned.Dispose();
            // This reset stops the admin connection string saved by the organizer test from
            // leaking into later tests.
            PortfolioUser.SetConnectionString(null);
        }

        /// <summary>
        /// ProjGUID is set to the project's UniqueNodeId, which is how GetTasks(project) and
        /// DeleteTasks find a project's tasks. ProjectID is "A" plus the ID, so 501 gives "A501".
        /// </summary>
        private static ProjectTask Activity(string project, int id, string name)
        {
            // As the readers hand a loaded project's tasks to ActivitiesViewModel, which stores them (AddTasks).
            return new ProjectTask { ProjGUID = project, ProjectID = "A" + id, TaskId = id, TaskName = name, ProjectFlagNode = "N", ProjectFileType = "SQLITE",
                ProjectType = "TT_Task", Start = new DateTime(2024, 3, 4), Finish = new DateTime(2024, 3, 8) };
        }

        [SqliteFact]
        public void TasksOfALoadedProjectAreStoredReadBackAndDeleted()
        {
            var manager = new DataManager(logger);
            // A fresh GUID node ID per test keeps rows from other tests in the same store from
            // matching.
            var project = new ProjectsItem { UniqueNodeId = Guid.NewGuid().ToString(), ProjectType = ProjectTypes.P6_SQLite };
            AsyncVoid.Run(() => manager.AddTasks(new[] { Activity(project.UniqueNodeId, 501, "Dig"), Activity(project.UniqueNodeId, 502, "Pour") }));

            var tasks = (List<ProjectTask>)manager.GetTasks(project)[TaskTypes.ProjectTask];
            Assert.Equal(new[] { "501 A501 Dig", "502 A502 Pour" }, tasks.Select(t => t.TaskId + " " + t.ProjectID + " " + t.TaskName).OrderBy(s => s));
            Assert.Equal(new[] { "Dig", "Pour" }, manager.GetTasks().Select(t => t.ActivityName).OrderBy(s => s)); // the dashboard's read

            // Deleting by node ID must leave that project with no tasks, which the next assert
            // checks.
            manager.DeleteTasks(project.UniqueNodeId);
            Assert.Empty((List<ProjectTask>)manager.GetTasks(project)[TaskTypes.ProjectTask]);
        }

        [SqliteFact]
        public void AStoreHoldingOneTaskGivesItBackWithItsCodes()
        {
            var manager = new DataManager(logger);
            var project = new ProjectsItem { UniqueNodeId = Guid.NewGuid().ToString(), ProjectType = ProjectTypes.P6_SQLite };
            ProjectTask dig = Activity(project.UniqueNodeId, 601, "Dig");
            dig.UDF05_CODE = "Civil";
            dig.UDF06_CODE = "North";
            AsyncVoid.Run(() => manager.AddTasks(new[] { dig }));

            ProjectTask stored = Assert.Single((List<ProjectTask>)manager.GetTasks(project)[TaskTypes.ProjectTask]);
            // The UDF05 and UDF06 codes must survive the round trip through the store with the
            // task.
            Assert.Equal("601 Dig Civil North", stored.TaskId + " " + stored.TaskName + " " + stored.UDF05_CODE + " " + stored.UDF06_CODE);
            Assert.Equal("Dig", Assert.Single(manager.GetTasks()).ActivityName);
        }

        [SqliteFact]
        public void UpdatedTasksGetTheirNewCodesAndNewTasksAreAddedOnce()
        {
            var manager = new DataManager(logger);
            var project = new ProjectsItem { UniqueNodeId = Guid.NewGuid().ToString(), ProjectType = ProjectTypes.P6_SQLite };
            ProjectTask dig = Activity(project.UniqueNodeId, 701, "Dig");
            AsyncVoid.Run(() => manager.AddTasks(new[] { dig }));
            dig.UDF01_CODE = "Civil";
            // Dig, now carrying a code, is updated, and Pour is new. The expected result is one
            // row each, with Dig's new code stored.
            AsyncVoid.Run(() => manager.UpdateTasks(new[] { dig, Activity(project.UniqueNodeId, 702, "Pour") }));

            var tasks = (List<ProjectTask>)manager.GetTasks(project)[TaskTypes.ProjectTask];
            // "702 Pour " ends in a space because Pour has no UDF01 code and concatenating null
            // adds nothing.
            Assert.Equal(new[] { "701 Dig Civil", "702 Pour " }, tasks.Select(t => t.TaskId + " " + t.TaskName + " " + t.UDF01_CODE).OrderBy(s => s));
            Assert.Empty(logger.Messages);
        }

        [SqliteFact]
        public void TheSavedAdminIsTheOrganizer()
        {
            var manager = new DataManager(logger);
            // An empty store has no organizer before any user is saved.
            Assert.Null(manager.GetCurrentOrganizer());
            manager.SaveUser(new User { UserId = "u-7", UserName = "planner@example.org", Password = "s3cret", Role = "OrganizerUser", DBConnection = "server=127.0.0.1" });
            manager.SaveUser(new User { UserId = "u-1", UserName = "owner@example.org", Password = "pw", Role = "Admin", DBConnection = "server=127.0.0.1;database=PPEnterpriseDB" });

            // Of the two users saved, the test expects the Admin user u-1 back, not the
            // OrganizerUser.
            User organizer = manager.GetCurrentOrganizer();
            Assert.Equal("u-1 owner@example.org Admin", organizer.UserId + " " + organizer.UserName + " " + organizer.Role);
            // By the time the organizer has been read, the static enterprise connection string
            // holds the admin's DBConnection.
            Assert.Equal("server=127.0.0.1;database=PPEnterpriseDB", PortfolioUser.EnterpriseConnectionString);
        }
    }

    /// <summary>The SQL Server checks that run without a server.</summary>
    public class SqlServerTests
    {
        private readonly RecordingLogger logger = new RecordingLogger();

        [Fact]
        public void SqlServerConnectionStringIsBuiltAndABadOneRefused()
        {
            var reader = new ProjectReaderService(logger);
            var item = new ProjectsItem { MSSQlServer = new SqlServer { Server = "127.0.0.1", Database = "PMDB", Username = "privuser", Password = "pw" } };
            // The string is built from the four parts in a fixed order with a 60-second connection
            // timeout.
            Assert.Equal("Data Source=127.0.0.1;Initial Catalog=PMDB;Connection Timeout=60;User id=privuser;Password=pw;", reader.GetConnectionStringSQL(item));
            Assert.True(reader.CheckForValidConnectionStringSQL(item));

            // A semicolon in the database name would split the built string into an extra keyword.
            // The check must refuse it and log exactly one message.
            item.MSSQlServer = new SqlServer { Server = "127.0.0.1", Database = "PMDB;Encrypt", Username = "privuser", Password = "pw" };
            Assert.False(reader.CheckForValidConnectionStringSQL(item));
            Assert.Single(logger.Messages);
        }
    }
}
