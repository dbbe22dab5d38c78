/*
 * Integration tests drive DataManager's enterprise-database methods against a local MySQL test
 * database. MySqlFactAttribute decides whether those tests run by probing the server once and
 * setting Skip when it cannot be reached outside CI. Each MySQL test first forces Schema, which
 * drops the test database and rebuilds it from the enterprise.sql script beside the test binaries,
 * at most once per AppDomain. Scalar is the shared helper for both seeding rows and reading
 * results back, often as one space-joined string, so one Assert.Equal checks several columns at
 * once.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;
using RenneBex.Business.Projects;
using RenneBex.Business.WebApiModels;
using RenneBex.Services;
using WebApi;
using Xunit;

namespace RenneBex.Tests.Services
{
    /// <summary>
    /// A fact that needs the MariaDB/MySQL test database that .ci/run sets up. Outside CI it is skipped when that
    /// server cannot be reached; in CI (CI=true) it always runs.
    /// </summary>
    public sealed class MySqlFactAttribute : FactAttribute
    {
        /// <summary>
        /// The connection attempt runs on the first read of Value and the result is cached for
        /// every later MySqlFact in the AppDomain, so an absent server costs one failed open, not
        /// one per test. Any exception from opening counts as unreachable.
        /// </summary>
        private static readonly Lazy<bool> Reachable = new Lazy<bool>(() =>
        {
            try { using (var conn = new MySqlConnection(MySqlTests.Db)) conn.Open(); return true; }
            catch (Exception) { return false; }
        });

        public MySqlFactAttribute()
        {
            // Only the exact value "true" counts as CI. Under CI the short-circuit skips the probe
            // entirely, so a missing server makes these tests fail instead of being skipped.
            if (Environment.GetEnvironmentVariable("CI") != "true" && !Reachable.Value)
                Skip = "No MySQL test database on 127.0.0.1:3306 (bash .ci/run creates it; CI always runs these tests).";
        }
    }

    /// <summary>The enterprise database jobs on MySQL, on a test database made anew from RenneBex.Services' DDL.</summary>
    [Collection("PortfolioUser")]
    public class MySqlTests
    {
        /// <summary>
        /// Shared by the attribute's probe, the helpers and every test here. It names the database
        /// that Schema drops, so it must point at a disposable database.
        /// </summary>
        internal const string Db = "server=127.0.0.1;port=3306;user id=rennebex;password=rennebex;database=rennebex_test";

        /// <summary>
        /// Scalar sends the whole script as one multi-statement command, and the USE makes the
        /// script's unqualified table names land in the fresh database. The returned object is
        /// ignored because reading Value only serves to trigger the rebuild. Since the result is
        /// cached, later tests see rows written by earlier ones.
        /// </summary>
        private static readonly Lazy<object> Schema = new Lazy<object>(() => Scalar("DROP DATABASE IF EXISTS rennebex_test; CREATE DATABASE rennebex_test; USE rennebex_test;\n"
            + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "enterprise.sql"))));

        private readonly RecordingLogger logger = new RecordingLogger();
        private readonly DataManager manager;

        public MySqlTests()
        {
            manager = new DataManager(logger);
        }

        private static object Scalar(string sql, params object[] values)
        {
            using (var conn = new MySqlConnection(Db))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Forcing Schema first lets this helper work even when its test is the first to touch the
        /// database. Project_ID is the upper-cased name, for example "Bridge" gives "BRIDGE". The
        /// same instances are returned, and the first test expects their ID to have been filled in
        /// by AddProjectsToMySQL.
        /// </summary>
        private ProjectModel[] AddProjects(params string[] names)
        {
            object schema = Schema.Value;
            // As ProjectsGroupViewModel sends the projects of a source to the enterprise database.
            ProjectModel[] projects = names.Select(n => new ProjectModel { Project_Name = n, NodeId = Guid.NewGuid().ToString(), Proj_Id = Math.Abs(Guid.NewGuid().GetHashCode()),
                Project_ID = n.ToUpperInvariant(), ProjectType = "P6_SQLite", ProjectFlag = "Y", CreatedBy = "planner", CreatedOn = DateTime.Now }).ToArray();
            AsyncVoid.Run(() => manager.AddProjectsToMySQL(projects, Db));
            return projects;
        }

        [MySqlFact]
        public void ProjectsAreAddedUpdatedAndDeletedWithTheirRows()
        {
            Assert.True(manager.CheckEnterpriseMySqlConnection(Db));
            ProjectModel[] added = AddProjects("Bridge", "Tunnel");
            ProjectModel bridge = added[0], tunnel = added[1];
            // IDs must be positive and rise in insertion order: Bridge is added before Tunnel.
            Assert.True(bridge.ID > 0 && tunnel.ID > bridge.ID);
            // Related rows are keyed by Projects.ID: Bridge gets a task row and a server row, and
            // Tunnel gets only a task row. This lets the delete below be checked for what it
            // removes and what it leaves.
            Scalar("INSERT INTO TaskTables (Project_ID) VALUES (@p0), (@p1); INSERT INTO ServerP6Info (Project_ID) VALUES (@p0)", bridge.ID, tunnel.ID);

            bridge.Project_Name = "Bridge B";
            bridge.UpdatedBy = "planner";
            bridge.UpdatedOn = DateTime.Now;
            AsyncVoid.Run(() => manager.UpdateProjects(new[] { bridge }, Db));
            // Expected "Bridge B BRIDGE": the name carries the update, while Project_ID keeps the
            // upper-cased value from AddProjects. The row is found by NodeId, which the update
            // must not change.
            Assert.Equal("Bridge B BRIDGE", Scalar("SELECT CONCAT(Project_Name, ' ', Project_ID) FROM Projects WHERE NodeId = @p0", bridge.NodeId));

            AsyncVoid.Run(() => manager.DeleteProjectsAndRelation(new[] { bridge }, Db));
            // Five counts joined by spaces. Bridge's project, task and server rows are gone (0 0
            // 0), while Tunnel's project and task rows remain (1 1), so the delete reaches only
            // the given project and its relations.
            Assert.Equal("0 0 0 1 1", Scalar("SELECT CONCAT((SELECT COUNT(*) FROM Projects WHERE ID = @p0), ' ', (SELECT COUNT(*) FROM TaskTables WHERE Project_ID = @p0), ' ',"
                + " (SELECT COUNT(*) FROM ServerP6Info WHERE Project_ID = @p0), ' ', (SELECT COUNT(*) FROM Projects WHERE ID = @p1), ' ', (SELECT COUNT(*) FROM TaskTables WHERE Project_ID = @p1))",
                bridge.ID, tunnel.ID));
            Assert.Empty(logger.Messages);
        }

        [MySqlFact]
        public void SqlServerCredentialsAreStoredOnce()
        {
            object schema = Schema.Value;
            // A fresh GUID in UserName keeps the count below from matching rows written by any
            // other test in this run.
            var server = new ServerP6Model { ServerName = "127.0.0.1", DatabaseName = "PMDB", UserName = "enc-" + Guid.NewGuid().ToString("N"), Password = "enc-pw", CreatedBy = "planner", CreatedOn = DateTime.Now };
            AsyncVoid.Run(() => manager.AddEncryptedSqlCredentials(server, Db));
            AsyncVoid.Run(() => manager.AddEncryptedSqlCredentials(server, Db));
            // After two identical adds, exactly one row exists, and it carries the model's server,
            // database and creator.
            Assert.Equal("1 127.0.0.1 PMDB planner", Scalar("SELECT CONCAT(COUNT(*), ' ', MAX(ServerName), ' ', MAX(DatabaseName), ' ', MAX(CreatedBy)) FROM ServerP6Info WHERE UserName = @p0", server.UserName));
            Assert.Empty(logger.Messages);
        }

        [MySqlFact]
        public async Task ASourceIsMarkedAsMySqlAndItsProjectsPostedToTheWebApi()
        {
            // Weir is added alongside so the table holds more than the source project when the
            // post is counted.
            ProjectModel dam = AddProjects("Dam", "Weir")[0];
            using (var api = new WebApiServer())
            {
                // PortfolioUser.ClientWebApiUri is static, so it is pointed at the in-process
                // server only for this call and then cleared. The PortfolioUser collection keeps
                // this test from running in parallel with other tests that use that static.
                PortfolioUser.ClientWebApiUri = api.BaseUri;
                // A SQL Server source, while the rows are SQLite projects: each row is read by its own type.
                await manager.GetProjectsFromMySQL(new ProjectsItem { Proj_Id = dam.Proj_Id, ProjectType = ProjectTypes.P6_MSSQL }, Db);
                PortfolioUser.ClientWebApiUri = null;

                // The source row is expected to be rewritten with ProjectType "MySQL" and this
                // database's connection string.
                Assert.Equal("MySQL " + Db, Scalar("SELECT CONCAT(ProjectType, ' ', ConnectionString) FROM Projects WHERE ID = @p0", dam.ID));
                // The posted count must equal every row in Projects, including rows left by
                // earlier tests, so the whole table is expected to be sent, not only the source's
                // projects.
                Assert.Equal(Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Projects")), api.Projects.Count);
                Assert.Equal("Dam", (string)api.Projects.Single(p => (string)p["NodeId"] == dam.NodeId)["Project_Name"]);
            }
            Assert.Empty(logger.Messages);
        }

        [Fact]
        public void AnUnreachableServerIsReported()
        {
            // Binding to port 0 lets the OS choose a free port, and stopping the listener leaves
            // that port with nothing listening. This is a plain Fact because it needs no database.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Assert.False(manager.CheckEnterpriseMySqlConnection("server=127.0.0.1;port=" + closedPort + ";user id=rennebex;password=rennebex;database=rennebex_test"));
            // Exactly one message is logged, and it contains "Unable to connect".
            Assert.Contains("Unable to connect", Assert.Single(logger.Messages));
        }
    }
}
