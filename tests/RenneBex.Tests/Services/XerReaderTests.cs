/*
 * Tests ProjectReaderService's reading of .xer text files, whose tab-separated lines start with %T
 * for a table name, %F for its column names, %R for a row, and %E for the end. Header holds
 * PROJECT and two PROJWBS rows, and TaskTables adds a calendar, two tasks, a link, a resource with
 * its assignment, and an activity code. Each test writes these lines to a file and opens it as a
 * tree node with OpenNode, then reads its activities into lists it passes in. Every test clears
 * the shared cache between the project read and the activity read of the same path, so the second
 * read parses the file again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Infragistics.Controls.Schedules;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Services;
using Xunit;

namespace RenneBex.Tests.Services
{
    // The readers cache parsed tables in the static XerToDataTableMapper.XerTables; these tests clear
    // it between reads and run in the collection of tests that share process-wide state.
    [Collection("AppData")]
    public class XerReaderTests : IDisposable
    {
        /// <summary>
        /// One folder per instance, created in the constructor and deleted in Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "RenneBexXer" + Guid.NewGuid().ToString("N"));

        public XerReaderTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Clears the static cache so the next test parses its own file instead of reusing
            // these tables.
            XerToDataTableMapper.XerTables.Clear();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// ERMHDR comes first. PROJECT holds project 101, and PROJWBS holds project node 200 (flag
        /// Y, budget 250000) and its child 201 "FND".
        /// </summary>
        private static readonly string[] Header =
        {
            "ERMHDR\t8.0\t2024-03-01\tProject\tplanner",
            "%T\tPROJECT",
            "%F\tproj_id\tproj_short_name\tplan_start_date\tscd_end_date\tplan_end_date\tclndr_id\tadd_by_name\tlast_tasksum_date\tadd_date\tlast_recalc_date",
            "%R\t101\tBRG\t2024-03-04 08:00\t2024-03-29 17:00\t2024-04-05 17:00\t1\tplanner\t\t2024-02-01 09:00\t2024-03-01 08:00",
            "%T\tPROJWBS",
            "%F\twbs_id\tproj_id\tseq_num\tproj_node_flag\twbs_short_name\twbs_name\tparent_wbs_id\torig_cost",
            "%R\t200\t101\t0\tY\tBRG\tBridge\t100\t250000",
            "%R\t201\t101\t1\tN\tFND\tFoundations\t200\t0",
        };

        /// <summary>
        /// Each %R row lines up with the preceding %F by position, and an empty field between two
        /// tabs means no value. Pour has a CS_MSOA constraint and depends on Dig finish-to-start
        /// with an 8-hour lag. Resource 301 is assigned to Pour, and code 701 is on Dig. Lines can
        /// be inserted just before the closing %E.
        /// </summary>
        private static readonly string[] TaskTables =
        {
            "%T\tCALENDAR",
            "%F\tclndr_id\tclndr_name",
            "%R\t1\tStandard 5 Day",
            "%T\tTASK",
            "%F\ttask_id\tproj_id\twbs_id\tclndr_id\trsrc_id\ttask_code\ttask_name\ttask_type\tstatus_code\tduration_type\tcomplete_pct_type"
                + "\tphys_complete_pct\tcstr_type\tcstr_date\trestart_date\treend_date\tact_start_date\tact_end_date\ttarget_start_date\ttarget_end_date"
                + "\tearly_start_date\tearly_end_date\tlate_start_date\tlate_end_date\ttarget_drtn_hr_cnt\tremain_drtn_hr_cnt\tfree_float_hr_cnt\ttotal_float_hr_cnt"
                + "\tfloat_path\tdriving_path_flag\tcreate_user\tcreate_date\ttarget_work_qty\ttarget_equip_qty\tact_work_qty\tact_equip_qty\tremain_work_qty\tremain_equip_qty",
            "%R\t1001\t101\t201\t1\t\tA100\tDig\tTT_Task\tTK_Complete\tDT_FixedDrtn\tCP_Drtn"
                + "\t100\t\t\t2024-03-04 08:00\t2024-03-05 17:00\t2024-03-04 08:00\t2024-03-06 17:00\t2024-03-04 08:00\t2024-03-05 17:00"
                + "\t2024-03-04 08:00\t2024-03-05 17:00\t2024-03-04 08:00\t2024-03-05 17:00\t16\t0\t0\t0"
                + "\t1\tY\tplanner\t2024-02-01 09:00\t16\t0\t24\t0\t0\t0",
            "%R\t1002\t101\t201\t1\t301\tA110\tPour\tTT_Task\tTK_NotStart\tDT_FixedDrtn\tCP_Drtn"
                + "\t0\tCS_MSOA\t2024-03-07 08:00\t2024-03-07 08:00\t2024-03-08 17:00\t\t\t2024-03-06 08:00\t2024-03-07 17:00"
                + "\t2024-03-07 08:00\t2024-03-08 17:00\t2024-03-11 08:00\t2024-03-12 17:00\t16\t16\t0\t16"
                + "\t1\tN\tplanner\t2024-02-01 09:00\t16\t0\t0\t0\t16\t0",
            "%T\tTASKPRED",
            "%F\ttask_pred_id\ttask_id\tpred_task_id\tproj_id\tpred_type\tlag_hr_cnt",
            "%R\t501\t1002\t1001\t101\tPR_FS\t8",
            "%T\tRSRC",
            "%F\trsrc_id\trsrc_short_name\trsrc_name\trole_id\tclndr_id\tcurr_id\temployee_code\trsrc_title_name\temail_addr\toffice_phone"
                + "\tparent_rsrc_id\trsrc_type\tunit_id\tot_factor\tdef_qty_per_hr\tcost_qty_type",
            "%R\t301\tCRW\tCrew\t\t1\t\tE7\tForeman\tcrew@example.com\t\t\tRT_Labor\t\t\t8\tQT_Hour",
            "%T\tTASKRSRC",
            "%F\ttaskrsrc_id\ttask_id\tproj_id\trsrc_id",
            "%R\t401\t1002\t101\t301",
            "%T\tACTVTYPE",
            "%F\tactv_code_type_id\tactv_code_type\tactv_code_type_scope\tproj_id",
            "%R\t601\tPhase\tAS_Project\t101",
            "%T\tACTVCODE",
            "%F\tactv_code_id\tactv_code_type_id\tactv_code_name",
            "%R\t701\t601\tCivil",
            "%T\tTASKACTV",
            "%F\ttask_id\tactv_code_type_id\tactv_code_id\tproj_id",
            "%R\t1001\t601\t701\t101",
            "%E",
        };

        /// <summary>As ProjectsGroupViewModel reads a .xer into a tree node and the Activities module then reads its tasks.</summary>
        private static ProjectsItem OpenNode(ProjectReaderService reader, string path)
        {
            // Sets what the activity read needs: Path to reread the file, UniqueNodeId that
            // becomes each task's ProjGUID, and the XER project type.
            ProjectsItem item = reader.GetXerProjectDataToProjectItem(path);
            item.Path = path;
            item.UniqueNodeId = "node-1";
            item.ProjectType = ProjectTypes.XER;
            return item;
        }

        [Fact]
        public void XerFileGivesTheProjectItsTasksLinksResourcesAndCodes()
        {
            string path = Path.Combine(dir, "Bridge.xer");
            File.WriteAllLines(path, Header.Concat(TaskTables));
            var reader = new ProjectReaderService(new RecordingLogger());

            ProjectsItem item = OpenNode(reader, path);
            Assert.Equal("BRG", item.Project_ID);
            Assert.Equal(101, item.Proj_Id);
            // Project_Name is the file name here, unlike the SQLite reader, which uses the WBS
            // name.
            Assert.Equal("Bridge.xer", item.Project_Name);
            Assert.Equal(200, item.Wbs_Project_Id);
            Assert.Equal(100, item.Parent_WBS);
            // The budget is the project-node WBS orig_cost, read as a decimal.
            Assert.Equal(250000m, item.Original_Budget);
            Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), item.Planned_Start_Date);
            Assert.Equal("Standard 5 Day", item.Calendar_Name);

            XerToDataTableMapper.XerTables.Clear();
            var tasks = new List<ProjectTask>();
            var extended = new List<ExtendedProjectTask>();
            // The activity read fills the two lists passed in rather than returning new ones.
            reader.GetXerFileActivityData(item, tasks, extended);

            // Two activities, then one summary row per WBS node.
            Assert.Equal(new[] { "Dig", "Pour", "Bridge", "Foundations" }, tasks.Select(t => t.TaskName));
            // The flags follow the same scheme as the SQLite reader: N for activities, P for the
            // project node and F for the child WBS.
            Assert.Equal(new[] { "N", "N", "P", "F" }, tasks.Select(t => t.ProjectFlagNode));
            // extended runs in step with tasks: one entry per row, in the same order.
            Assert.Equal(tasks.Select(t => t.TaskName), extended.Select(t => t.TaskName));
            ProjectTask dig = tasks[0], pour = tasks[1];
            Assert.Equal("BRG.FND", pour.WBSCode);
            // On an activity, ParentWBS is its own WBS, 201. On the Foundations summary row it is
            // that node's parent, 200.
            Assert.Equal(201, pour.ParentWBS);
            Assert.Equal(200, tasks[3].ParentWBS);
            Assert.Equal("node-1", pour.ProjGUID);
            Assert.Equal(new DateTime(2024, 3, 6, 17, 0, 0), dig.Finish); // the actual finish wins
            // Pour has no actual finish, so its finish is reend_date rather than its earlier
            // target_end_date.
            Assert.Equal(new DateTime(2024, 3, 8, 17, 0, 0), pour.Finish);
            // TK_Complete is shown as "Completed" and CS_MSOA as "Start On or After".
            Assert.Equal("Completed", dig.ActivityStatus);
            Assert.Equal("Start On or After", pour.PrimaryConstraint_Type);
            Assert.Equal("Standard 5 Day", pour.ActivityCalendar);

            // The link is held by both tasks and by both DataItems.
            Assert.Same(dig, Assert.Single(pour.Predecessors).From);
            Assert.Same(pour, Assert.Single(dig.Successors).To);
            Assert.Equal("A100", pour.PredecessorList);
            Assert.Equal("A110", extended[0].SuccessorList);
            // For this reader DataItem is keyed by strings. Pour has no "UdfLinks" key at all,
            // because it carries no code.
            var pourItems = (Dictionary<string, object>)pour.DataItem;
            var predecessor = Assert.Single((List<PredecessorSuccessorModel>)pourItems["Predecessors"]);
            Assert.Equal("A100", predecessor.Activity_ID);
            // The lag stays in hours, from lag_hr_cnt 8, and PR_FS is shortened to "FS".
            Assert.Equal(8d, predecessor.Lag);
            Assert.Equal("FS", predecessor.Relations);
            var digItems = (Dictionary<string, object>)dig.DataItem;
            Assert.Equal("A110", Assert.Single((List<PredecessorSuccessorModel>)digItems["Successors"]).Activity_ID);

            // ResourceID is the short name CRW, while ActivityResources is the full name.
            Assert.Equal("CRW", pour.ResourceID);
            Assert.Equal("Crew", pour.ActivityResources);
            var crew = Assert.Single((List<ResourcesModel>)pourItems["Resources"]);
            // RT_Labor is shown as "Labor", and the calendar comes through clndr_id 1.
            Assert.Equal("Labor", crew.Resource_Type);
            Assert.Equal("Standard 5 Day", crew.Calendar);

            var code = Assert.Single((List<UDFActivityCodeModel>)digItems["UdfLinks"]);
            // ActivityCode is the type name, ActivityType is the value name, and ActivityScopeType
            // is the raw scope.
            Assert.Equal(new[] { "Phase", "Civil", "AS_Project" }, new[] { code.ActivityCode, code.ActivityType, code.ActivityScopeType });
            Assert.False(pourItems.ContainsKey("UdfLinks"));

            XerToDataTableMapper.XerTables.Clear();
            // This read takes the file path and lists the code types from ACTVTYPE.
            var type = Assert.Single(reader.GetXerActivityCode(path));
            Assert.Equal(new object[] { "Phase", "AS_Project", 101 }, new object[] { type.ActivityCode, type.ActivityScopeType, type.ProjId });
        }

        [Fact]
        public void XerLinkTypeFractionalLagAndRateChangeAreRead()
        {
            // A start-to-start link with an 8.5 hour lag, read where the decimal separator is a
            // comma, and a resource whose rate changes during the project (two rate rows).
            var lines = TaskTables.Select(l => l.Replace("\tPR_FS\t8", "\tPR_SS\t8.5")).ToList();
            // RSRCRATE is inserted just before %E so it is parsed as one more table. The first
            // rate row starts before every task date here and the second after them.
            lines.InsertRange(lines.IndexOf("%E"), new[] { "%T\tRSRCRATE", "%F\trsrc_rate_id\trsrc_id\tcost_per_qty\tmax_qty_per_hr\tstart_date",
                "%R\t1\t301\t85\t1\t2024-01-01 00:00", "%R\t2\t301\t90\t1\t2024-06-01 00:00" });
            string path = Path.Combine(dir, "Bridge.xer");
            File.WriteAllLines(path, Header.Concat(lines));
            var reader = new ProjectReaderService(new RecordingLogger());
            ProjectsItem item = OpenNode(reader, path);
            XerToDataTableMapper.XerTables.Clear();
            var tasks = new List<ProjectTask>();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so this checks that "8.5" is still read
            // as 8.5. The finally restores the thread culture even if the read throws.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                reader.GetXerFileActivityData(item, tasks, new List<ExtendedProjectTask>());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            ProjectTask pour = tasks.Single(t => t.TaskName == "Pour");
            // PR_SS now maps to StartToStart.
            Assert.Equal(ProjectTaskLinkType.StartToStart, Assert.Single(pour.Predecessors).Link);
            var pourItems = (Dictionary<string, object>)pour.DataItem;
            Assert.Equal(8.5d, Assert.Single((List<PredecessorSuccessorModel>)pourItems["Predecessors"]).Lag);
            // With two rate rows, Standard_Rate is 85, from the row whose start comes before the
            // tasks.
            Assert.Equal(85m, Assert.Single((List<ResourcesModel>)pourItems["Resources"]).Standard_Rate);
        }

        [Fact]
        public void XerFileWithoutTaskTableGivesOnlyTheWbsRows()
        {
            string path = Path.Combine(dir, "Empty.xer");
            // Header only: PROJECT and PROJWBS, with no TASK, TASKPRED or ACTVTYPE tables.
            File.WriteAllLines(path, Header);
            var reader = new ProjectReaderService(new RecordingLogger());

            ProjectsItem item = OpenNode(reader, path);
            XerToDataTableMapper.XerTables.Clear();
            var tasks = new List<ProjectTask>();
            var extended = new List<ExtendedProjectTask>();
            reader.GetXerFileActivityData(item, tasks, extended);

            // Only the two WBS summary rows come back, with no links, and extended has one entry
            // for each.
            Assert.Equal(new[] { "P", "F" }, tasks.Select(t => t.ProjectFlagNode));
            Assert.All(tasks, t => Assert.Empty(t.Predecessors));
            Assert.Equal(2, extended.Count);
            // With no ACTVTYPE table the code read gives an empty list, not null.
            Assert.Empty(reader.GetXerActivityCode(path));
        }
    }
}
