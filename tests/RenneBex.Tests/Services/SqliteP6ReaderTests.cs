/*
 * ProjectReaderService's SQLite reading is tested against a small P6-shaped database built in a
 * temporary directory unique to each test instance. CreateP6File creates the tables from Schema
 * and inserts one project, 101 "BRG". The project has a two-level WBS, two tasks linked
 * start-to-start, a resource with a rate, role and calendar, a category value and an activity
 * code. The tests call the reader as the Projects module does: list a file's projects, set
 * SQLitePath and UniqueNodeId on the chosen item, then read its activity data and check how tasks,
 * links, resources and codes are joined. Dispose removes the directory with the file.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Infragistics.Controls.Schedules;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Services;
using Xunit;

namespace RenneBex.Tests.Services
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own directory and its own
    /// p6.db.
    /// </summary>
    public class SqliteP6ReaderTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, keeping the directory name unique
        /// across tests and runs.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "RenneBexP6" + Guid.NewGuid().ToString("N"));

        public SqliteP6ReaderTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The recursive delete also removes p6.db. The file's connections are closed by their
            // using blocks before the test ends.
            Directory.Delete(dir, true);
        }

        // The P6 tables with the columns the reader's queries name.
        private static readonly string[] Schema =
        {
            "PROJECT (PROJ_ID INTEGER, PROJ_SHORT_NAME TEXT, Project_Flag TEXT, PLAN_START_DATE DATETIME, SCD_END_DATE DATETIME, PLAN_END_DATE DATETIME, ADD_BY_NAME TEXT,"
                + " ADD_DATE DATETIME, UPDATE_DATE DATETIME, LAST_RECALC_DATE DATETIME, CLNDR_ID INTEGER, ORIG_PROJ_ID INTEGER, PARENT_PROJ_ID INTEGER, SUM_BASE_PROJ_ID INTEGER)",
            "PROJWBS (WBS_ID INTEGER, PROJ_ID INTEGER, SEQ_NUM INTEGER, PROJ_NODE_FLAG TEXT, WBS_SHORT_NAME TEXT, WBS_NAME TEXT, PARENT_WBS_ID INTEGER, ORIG_COST REAL)",
            "SUMTASK (PROJ_ID INTEGER, ACT_START_DATE DATETIME, ACT_END_DATE DATETIME, TOTAL_DRTN_HR_CNT REAL, REMAIN_DRTN_HR_CNT REAL, ACT_DRTN_HR_CNT REAL, BASE_START_DATE DATETIME,"
                + " BASE_END_DATE DATETIME, BASE_DRTN_HR_CNT REAL, TOTAL_FLOAT_HR_CNT REAL, ACT_WORK_COST REAL, ACT_WORK_QTY REAL, ACT_MAT_COST REAL, ACT_EQUIP_COST REAL, ACT_EQUIP_QTY REAL,"
                + " ACT_EXPENSE_COST REAL, BASE_WORK_COST REAL, BASE_WORK_QTY REAL, BASE_MAT_COST REAL, BASE_EQUIP_COST REAL, BASE_EQUIP_QTY REAL, BASE_EXPENSE_COST REAL)",
            "CALENDAR (CLNDR_ID INTEGER, CLNDR_NAME TEXT)",
            "PROJPCAT (PROJ_ID INTEGER, PROJ_CATG_TYPE_ID INTEGER, PROJ_CATG_ID INTEGER)",
            "PCATTYPE (PROJ_CATG_TYPE_ID INTEGER, PROJ_CATG_TYPE TEXT)",
            "PCATVAL (PROJ_CATG_ID INTEGER, PROJ_CATG_NAME TEXT)",
            "TASK (TASK_ID INTEGER, PROJ_ID INTEGER, WBS_ID INTEGER, CLNDR_ID INTEGER, RSRC_ID INTEGER, TASK_CODE TEXT, TASK_NAME TEXT, TASK_TYPE TEXT, STATUS_CODE TEXT,"
                + " DURATION_TYPE TEXT, COMPLETE_PCT_TYPE TEXT, PHYS_COMPLETE_PCT REAL, CSTR_TYPE TEXT, CSTR_DATE DATETIME, RESTART_DATE DATETIME, REEND_DATE DATETIME,"
                + " ACT_START_DATE DATETIME, ACT_END_DATE DATETIME, TARGET_START_DATE DATETIME, TARGET_END_DATE DATETIME, EARLY_START_DATE DATETIME, EARLY_END_DATE DATETIME,"
                + " LATE_START_DATE DATETIME, LATE_END_DATE DATETIME, TARGET_DRTN_HR_CNT REAL, REMAIN_DRTN_HR_CNT REAL, FREE_FLOAT_HR_CNT REAL, TOTAL_FLOAT_HR_CNT REAL,"
                + " FLOAT_PATH TEXT, DRIVING_PATH_FLAG TEXT, CREATE_USER TEXT, CREATE_DATE DATETIME, TARGET_WORK_QTY REAL, TARGET_EQUIP_QTY REAL, ACT_WORK_QTY REAL,"
                + " ACT_EQUIP_QTY REAL, REMAIN_WORK_QTY REAL, REMAIN_EQUIP_QTY REAL, DELETE_DATE DATETIME)",
            "TASKPRED (TASK_ID INTEGER, PRED_TASK_ID INTEGER, PROJ_ID INTEGER, PRED_TYPE TEXT, LAG_HR_CNT REAL)",
            "RSRC (RSRC_ID INTEGER, RSRC_SHORT_NAME TEXT, RSRC_NAME TEXT, EMPLOYEE_CODE TEXT, RSRC_TITLE_NAME TEXT, EMAIL_ADDR TEXT, OFFICE_PHONE TEXT, PARENT_RSRC_ID INTEGER,"
                + " RSRC_TYPE TEXT, UNIT_ID INTEGER, COST_QTY_TYPE TEXT, OT_FACTOR REAL, DEF_QTY_PER_HR REAL, CLNDR_ID INTEGER, ROLE_ID INTEGER)",
            "RSRCRATE (RSRC_ID INTEGER, COST_PER_QTY REAL, MAX_QTY_PER_HR REAL, START_DATE DATETIME)",
            "ROLES (ROLE_ID INTEGER, ROLE_NAME TEXT)",
            "TASKRSRC (TASK_ID INTEGER, PROJ_ID INTEGER, RSRC_ID INTEGER, ROLE_ID INTEGER, RSRC_TYPE TEXT)",
            "ACTVTYPE (ACTV_CODE_TYPE_ID INTEGER, ACTV_CODE_TYPE TEXT, ACTV_CODE_TYPE_SCOPE TEXT, PROJ_ID INTEGER)",
            "ACTVCODE (ACTV_CODE_ID INTEGER, ACTV_CODE_NAME TEXT)",
            "TASKACTV (TASK_ID INTEGER, PROJ_ID INTEGER, ACTV_CODE_TYPE_ID INTEGER, ACTV_CODE_ID INTEGER)",
        };

        private static void Insert(SQLiteConnection conn, string table, string columns, params object[] values)
        {
            using (var cmd = new SQLiteCommand(conn))
            {
                // For example, two values give "VALUES (@p0,@p1)". Table and column names are
                // pasted in as given, so only fixed test text is passed.
                cmd.CommandText = "INSERT INTO " + table + " (" + columns + ") VALUES (" + string.Join(",", values.Select((v, i) => "@p" + i)) + ")";
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        private static DateTime Day(int day, int hour = 8)
        {
            // Day(n, h) is day n of one fixed month at hour h, by default hour 8. So Day(29, 17)
            // is day 29 at 17:00, and every expected date below is written the same way.
            return new DateTime(2024, 3, day, hour, 0, 0);
        }

        /// <summary>
        /// Returns the file path after the using block has closed the connection, so the reader
        /// opens the file fresh.
        /// </summary>
        internal string CreateP6File()
        {
            string path = Path.Combine(dir, "p6.db");
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                foreach (string table in Schema)
                    using (var cmd = new SQLiteCommand("CREATE TABLE " + table, conn))
                        cmd.ExecuteNonQuery();
                // Project 101 "BRG" with planned start Day(4), calendar 1 and UPDATE_DATE Day(1,
                // 10). The first test expects that update date back as the last modified time.
                Insert(conn, "PROJECT", "PROJ_ID, PROJ_SHORT_NAME, Project_Flag, PLAN_START_DATE, SCD_END_DATE, ADD_BY_NAME, UPDATE_DATE, CLNDR_ID",
                    101, "BRG", "Y", Day(4), Day(29, 17), "planner", Day(1, 10), 1);
                // WBS 200 is the project node (PROJ_NODE_FLAG "Y") named "Bridge" with parent 100.
                // The reader reports these as Wbs_Project_Id 200 and Parent_WBS 100.
                Insert(conn, "PROJWBS", "WBS_ID, PROJ_ID, SEQ_NUM, PROJ_NODE_FLAG, WBS_SHORT_NAME, WBS_NAME, PARENT_WBS_ID, ORIG_COST", 200, 101, 0, "Y", "BRG", "Bridge", 100, 250000);
                // WBS 201 "Foundations" is a child of 200 and holds both tasks. Its short name
                // joined to the parent's gives the WBS code "BRG.FND".
                Insert(conn, "PROJWBS", "WBS_ID, PROJ_ID, SEQ_NUM, PROJ_NODE_FLAG, WBS_SHORT_NAME, WBS_NAME, PARENT_WBS_ID, ORIG_COST", 201, 101, 1, "N", "FND", "Foundations", 200, 0);
                Insert(conn, "CALENDAR", "CLNDR_ID, CLNDR_NAME", 1, "Standard 5 Day");
                // The category chain runs from project 101 through type 1 "Region" to value 2
                // "North". The reader is expected to give these as Project_Category_Type and
                // Project_Location.
                Insert(conn, "PROJPCAT", "PROJ_ID, PROJ_CATG_TYPE_ID, PROJ_CATG_ID", 101, 1, 2);
                Insert(conn, "PCATTYPE", "PROJ_CATG_TYPE_ID, PROJ_CATG_TYPE", 1, "Region");
                Insert(conn, "PCATVAL", "PROJ_CATG_ID, PROJ_CATG_NAME", 2, "North");
                const string taskColumns = "TASK_ID, PROJ_ID, WBS_ID, CLNDR_ID, RSRC_ID, TASK_CODE, TASK_NAME, TASK_TYPE, STATUS_CODE, RESTART_DATE, REEND_DATE,"
                    + " ACT_START_DATE, ACT_END_DATE, TARGET_START_DATE, TARGET_END_DATE, TARGET_DRTN_HR_CNT, REMAIN_DRTN_HR_CNT, TOTAL_FLOAT_HR_CNT, DRIVING_PATH_FLAG";
                // Task 1001 "Dig" is complete and has no resource. Its ACT_END_DATE Day(6, 17)
                // differs from its target end Day(5, 17), and the test expects the actual end as
                // ActivityFinishDate.
                Insert(conn, "TASK", taskColumns, 1001, 101, 201, 1, null, "A100", "Dig", "TT_Task", "TK_Complete", Day(4), Day(5, 17),
                    Day(4), Day(6, 17), Day(4), Day(5, 17), 16, 0, 0, "Y");
                // Task 1002 "Pour" has not started, has no actual dates and uses resource 301.
                Insert(conn, "TASK", taskColumns, 1002, 101, 201, 1, 301, "A110", "Pour", "TT_Task", "TK_NotStart", Day(7), Day(8, 17),
                    null, null, Day(6), Day(7, 17), 16, 16, 16, "N");
                // Pour has Dig as its predecessor with type PR_SS and an 8-hour lag. The reader
                // should map PR_SS to a StartToStart link.
                Insert(conn, "TASKPRED", "TASK_ID, PRED_TASK_ID, PROJ_ID, PRED_TYPE, LAG_HR_CNT", 1002, 1001, 101, "PR_SS", 8);
                // Resource 301 has short name "CRW" and name "Crew", calendar 1 and role 7. With
                // the rate and role rows below, it should yield Standard_Rate 85, Primary_Role
                // "Concrete crew" and Calendar "Standard 5 Day".
                Insert(conn, "RSRC", "RSRC_ID, RSRC_SHORT_NAME, RSRC_NAME, RSRC_TYPE, COST_QTY_TYPE, CLNDR_ID, ROLE_ID", 301, "CRW", "Crew", "RT_Labor", "QT_Hour", 1, 7);
                Insert(conn, "RSRCRATE", "RSRC_ID, COST_PER_QTY, MAX_QTY_PER_HR, START_DATE", 301, 85, 1, Day(1));
                Insert(conn, "ROLES", "ROLE_ID, ROLE_NAME", 7, "Concrete crew");
                Insert(conn, "TASKRSRC", "TASK_ID, PROJ_ID, RSRC_ID, ROLE_ID, RSRC_TYPE", 1002, 101, 301, 7, "RT_Labor");
                // Code type 601 "Phase" is project-scoped to 101, and its value 701 "Civil" is
                // attached to Dig only.
                Insert(conn, "ACTVTYPE", "ACTV_CODE_TYPE_ID, ACTV_CODE_TYPE, ACTV_CODE_TYPE_SCOPE, PROJ_ID", 601, "Phase", "AS_Project", 101);
                Insert(conn, "ACTVCODE", "ACTV_CODE_ID, ACTV_CODE_NAME", 701, "Civil");
                Insert(conn, "TASKACTV", "TASK_ID, PROJ_ID, ACTV_CODE_TYPE_ID, ACTV_CODE_ID", 1001, 101, 601, 701);
            }
            return path;
        }

        [SqliteFact]
        public void P6SqliteFileGivesProjectsTasksLinksResourcesAndCodes()
        {
            string path = CreateP6File();
            var reader = new ProjectReaderService(new RecordingLogger());

            // As the Projects module lists the projects of a file and opens one.
            ProjectsItem item = Assert.Single(reader.GetSqlLiteTableData(path));
            // The single listed project carries its ID, short name, WBS node name, WBS node ID and
            // parent WBS ID from the rows above.
            Assert.Equal(new object[] { 101, "BRG", "Bridge", 200, 100 }, new object[] { item.Proj_Id, item.Project_ID, item.Project_Name, item.Wbs_Project_Id, item.Parent_WBS });
            Assert.Equal(new[] { "Standard 5 Day", "Region", "North" }, new[] { item.Calendar_Name, item.Project_Category_Type, item.Project_Location });
            Assert.Equal(Day(4), item.Planned_Start_Date);
            item.SQLitePath = path;
            item.UniqueNodeId = "node-2";
            // The item needs SQLitePath before these per-project reads. The last modified time is
            // expected to be UPDATE_DATE, not ADD_DATE.
            Assert.Equal(Day(1, 10), reader.GetLastModifiedTimeSQLite(item));
            Assert.Equal(101, reader.GetNewlyAddedProjectId(item));

            Dictionary<TaskTypes, object> result = reader.GetSqliteFileActivityDataOptimized(item);
            var tasks = (List<ProjectTask>)result[TaskTypes.ProjectTask];
            var extended = (List<ExtendedProjectTask>)result[TaskTypes.ExtendedProjectTask];
            // Tasks come first in insertion order, followed by the WBS rows: the project node
            // "Bridge", then "Foundations".
            Assert.Equal(new[] { "Dig", "Pour", "Bridge", "Foundations" }, tasks.Select(t => t.TaskName));
            // The flags run parallel to the list: "N" for the two tasks, "P" for the project's WBS
            // node and "F" for the other WBS row.
            Assert.Equal(new[] { "N", "N", "P", "F" }, extended.Select(t => t.ProjectFlagNode));
            ProjectTask dig = tasks[0], pour = tasks[1];
            Assert.Equal("BRG.FND", pour.WBSCode);
            Assert.Equal(Day(6, 17), dig.ActivityFinishDate);
            Assert.Equal(Day(4), tasks[3].ActivityStartDate); // the WBS row starts with its first task

            ProjectTaskDependency link = Assert.Single(pour.Predecessors);
            // The link holds the Dig task object itself, not a copy, and the same link instance
            // appears in Dig's Successors.
            Assert.Same(dig, link.From);
            Assert.Equal(ProjectTaskLinkType.StartToStart, link.Link);
            Assert.Same(link, Assert.Single(dig.Successors));
            // The text lists use task codes (A100, A110), while the DataItem models below hold
            // task IDs as strings ("1001", "1002"). extended[0] is Dig, matching the task order.
            Assert.Equal("A100", pour.PredecessorList);
            Assert.Equal("A110", extended[0].SuccessorList);
            var pourItems = (Dictionary<PredSucTypes, object>)pour.DataItem;
            Assert.Equal("1001", ((PredSuccessorModel)pourItems[PredSucTypes.Predecessor]).PredIds);
            Assert.Equal("1002", ((PredSuccessorModel)((Dictionary<PredSucTypes, object>)dig.DataItem)[PredSucTypes.Successor]).SuccIds);

            // ActivityResources shows the resource name "Crew", while the resource model's
            // Resource_Code is the short name "CRW".
            Assert.Equal("Crew", pour.ActivityResources);
            var crew = Assert.Single((List<ResourcesModel>)pourItems[PredSucTypes.Resource]);
            Assert.Equal(new object[] { "CRW", 85m, "Concrete crew", "Standard 5 Day" }, new object[] { crew.Resource_Code, crew.Standard_Rate, crew.Primary_Role, crew.Calendar });
            var code = Assert.Single((List<UDFActivityCodeModel>)((Dictionary<PredSucTypes, object>)dig.DataItem)[PredSucTypes.Udf]);
            // ActivityCode holds the type name "Phase" and ActivityType holds the value name
            // "Civil".
            Assert.Equal(new[] { "Phase", "Civil" }, new[] { code.ActivityCode, code.ActivityType });

            // This read takes a connection string rather than a path and returns each code type
            // with its scope and project.
            var type = Assert.Single(reader.GetSqliteActivityCode("Data Source=" + path));
            Assert.Equal(new object[] { "Phase", "AS_Project", 101 }, new object[] { type.ActivityCode, type.ActivityScopeType, type.ProjId });
        }

        [SqliteFact]
        public void TwoProjectsOfOneNameAndATaskWithOnlyACodeAreRead()
        {
            string path = CreateP6File();
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                // Project 102 gets a WBS node also named "Bridge", so two listed projects share a
                // name. The test checks that both are still listed.
                Insert(conn, "PROJECT", "PROJ_ID, PROJ_SHORT_NAME, Project_Flag, CLNDR_ID", 102, "BRG2", "Y", 1);
                Insert(conn, "PROJWBS", "WBS_ID, PROJ_ID, SEQ_NUM, PROJ_NODE_FLAG, WBS_SHORT_NAME, WBS_NAME, PARENT_WBS_ID, ORIG_COST", 300, 102, 2, "Y", "BRG2", "Bridge", 100, 0);
                // Task 1003 "Cure" has no resource, dates, links or successors, only the activity
                // code added next. It must still come back with its code.
                Insert(conn, "TASK", "TASK_ID, PROJ_ID, WBS_ID, CLNDR_ID, TASK_CODE, TASK_NAME, TASK_TYPE, STATUS_CODE", 1003, 101, 201, 1, "A120", "Cure", "TT_Task", "TK_NotStart");
                Insert(conn, "TASKACTV", "TASK_ID, PROJ_ID, ACTV_CODE_TYPE_ID, ACTV_CODE_ID", 1003, 101, 601, 701);
            }
            var reader = new ProjectReaderService(new RecordingLogger());

            List<ProjectsItem> projects = reader.GetSqlLiteTableData(path);
            // The IDs are sorted because the test does not depend on the order in which the reader
            // lists projects.
            Assert.Equal(new[] { 101, 102 }, projects.Select(p => p.Proj_Id).OrderBy(id => id));
            ProjectsItem item = projects.Single(p => p.Proj_Id == 101);
            item.SQLitePath = path;
            item.UniqueNodeId = "node-2";
            var extended = (List<ExtendedProjectTask>)reader.GetSqliteFileActivityDataOptimized(item)[TaskTypes.ExtendedProjectTask];
            var cure = (Dictionary<PredSucTypes, object>)extended.Single(t => t.TaskName == "Cure").DataItem;
            Assert.Equal("Civil", Assert.Single((List<UDFActivityCodeModel>)cure[PredSucTypes.Udf]).ActivityType);
        }

        [Fact]
        public void MissingSqliteFileGivesNoProjectsAndEmptyTaskLists()
        {
            string path = Path.Combine(dir, "gone.db");
            var reader = new ProjectReaderService(new RecordingLogger());

            // A missing file gives null for the project list but empty lists for the activity data
            // and codes, so callers must handle both shapes.
            Assert.Null(reader.GetSqlLiteTableData(path));
            Dictionary<TaskTypes, object> result = reader.GetSqliteFileActivityDataOptimized(new ProjectsItem { SQLitePath = path, Proj_Id = 101 });
            Assert.Empty((List<ProjectTask>)result[TaskTypes.ProjectTask]);
            Assert.Empty((List<ExtendedProjectTask>)result[TaskTypes.ExtendedProjectTask]);
            Assert.Empty(reader.GetSqliteActivityCode("Data Source=" + path));
            // None of the reads may leave a new file behind. By default, opening a SQLite
            // connection to a missing path would create one.
            Assert.False(File.Exists(path));
        }
    }
}
