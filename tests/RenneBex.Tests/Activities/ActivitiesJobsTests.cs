using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Infragistics.Controls.Schedules;
using Infragistics.Documents.Excel;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities;
using RenneBex.Modules.Activities.Resources;
using RenneBex.Modules.Activities.Views;
using RenneBex.Services;
using RenneBex.Tests.Services;
using Xunit;

namespace RenneBex.Tests.Activities
{
    /// <summary>
    /// Jobs of the Activities module on the tasks of an opened .xer, read as
    /// ActivitiesViewModel.CreateGridGanttActivities reads them (GetXerFileActivityData). The
    /// reader caches parsed files in the static XerToDataTableMapper.XerTables, hence the collection.
    /// </summary>
    [Collection("AppData")]
    public class ActivitiesJobsTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "RenneBexActivities" + Guid.NewGuid().ToString("N"));
        private readonly string path;
        private readonly ProjectReaderService reader = new ProjectReaderService(new RecordingLogger());
        private readonly List<ProjectTask> tasks = new List<ProjectTask>();
        private readonly List<ExtendedProjectTask> extended = new List<ExtendedProjectTask>();

        public ActivitiesJobsTests()
        {
            Directory.CreateDirectory(dir);
            path = Path.Combine(dir, "Bridge.xer");
            // Dig started in March (actual start), Pour starts in April; Dig carries the activity
            // code Phase = Civil.
            string[] taskColumns =
            {
                "task_id", "proj_id", "wbs_id", "clndr_id", "rsrc_id", "task_code", "task_name", "task_type", "status_code", "duration_type", "complete_pct_type",
                "phys_complete_pct", "cstr_type", "cstr_date", "restart_date", "reend_date", "act_start_date", "act_end_date", "target_start_date", "target_end_date",
                "early_start_date", "early_end_date", "late_start_date", "late_end_date", "target_drtn_hr_cnt", "remain_drtn_hr_cnt", "free_float_hr_cnt", "total_float_hr_cnt",
                "float_path", "driving_path_flag", "create_user", "create_date", "target_work_qty", "target_equip_qty", "act_work_qty", "act_equip_qty", "remain_work_qty", "remain_equip_qty",
            };
            Func<string, string, string, string, string, string, string> task = (id, code, name, restart, reend, actStart) =>
                "%R\t" + string.Join("\t", taskColumns.Select(c =>
                    c == "task_id" ? id : c == "proj_id" ? "101" : c == "wbs_id" ? "201" : c == "clndr_id" ? "1" : c == "task_code" ? code : c == "task_name" ? name
                    : c == "task_type" ? "TT_Task" : c == "status_code" ? "TK_NotStart" : c == "restart_date" ? restart : c == "reend_date" ? reend : c == "act_start_date" ? actStart
                    : c.EndsWith("_cnt") || c.EndsWith("_qty") || c == "phys_complete_pct" ? "0" : ""));
            File.WriteAllLines(path, new[]
            {
                "ERMHDR\t8.0",
                "%T\tPROJECT",
                "%F\tproj_id\tproj_short_name\tplan_start_date\tscd_end_date\tplan_end_date\tclndr_id\tadd_by_name\tlast_tasksum_date\tadd_date\tlast_recalc_date",
                "%R\t101\tBRG\t2024-03-04 08:00\t2024-04-30 17:00\t\t1\tplanner\t\t\t",
                "%T\tPROJWBS",
                "%F\twbs_id\tproj_id\tseq_num\tproj_node_flag\twbs_short_name\twbs_name\tparent_wbs_id\torig_cost",
                "%R\t200\t101\t0\tY\tBRG\tBridge\t100\t0",
                "%R\t201\t101\t1\tN\tFND\tFoundations\t200\t0",
                "%T\tCALENDAR",
                "%F\tclndr_id\tclndr_name",
                "%R\t1\tStandard 5 Day",
                "%T\tTASK",
                "%F\t" + string.Join("\t", taskColumns),
                task("1001", "A100", "Dig", "", "2024-03-08 17:00", "2024-03-04 08:00"),
                task("1002", "A110", "Pour", "2024-04-08 08:00", "2024-04-12 17:00", ""),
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
            });
            ProjectsItem item = reader.GetXerProjectDataToProjectItem(path);
            item.Path = path;
            item.ProjectType = ProjectTypes.XER;
            XerToDataTableMapper.XerTables.Clear();
            reader.GetXerFileActivityData(item, tasks, extended);
        }

        public void Dispose()
        {
            XerToDataTableMapper.XerTables.Clear();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void GroupByStartMonthLabelsTheLoadedActivitiesByMonth()
        {
            // The grid rows are the activities (flag N); after loading, SetGroupIntervals labels
            // their dates.
            var rows = new ObservableCollection<ExtendedProjectTask>(extended.Where(t => t.ProjectFlagNode == "N"));
            GroupByDateHelper.SetIntervals(rows);

            // The group-by dialog keeps the column's display name and the interval's name;
            // ActivitiesView.GroupByFunction turns them into the key of the grid column to group on.
            var setting = new GroupByColumnModel { GroupBy = ResourceStrings.ActivityGantt_Start_Text, GroupbyInterval = GroupInterval.Month.ToString() };
            string column = ActivityGanttColumnParameters.columnSettingLookup.Where(c => c.Value.Name == setting.GroupBy).FirstOrDefault().Key;
            string key = Interval.intervalLookUp[column][setting.GroupbyInterval];

            Assert.Equal("StartMonth", key);
            Assert.Equal(new[] { "Dig Mar 2024", "Pour Apr 2024" }, rows.Select(r => r.TaskName + " " + r.StartMonth));
        }

        [Fact]
        public void UpdateNoteMappingPutsTheChosenActivityCodeOnTheXerTasks()
        {
            // The dialog offers the file's activity code types; the user maps UDF01 to Phase. OK
            // publishes the rows with the file (ActivityUpdateNoteModel), and GetUdfMapping hands
            // them, with the leaves of that file, to SaveChangesPostTask.
            UDFActivityCodeModel phase = Assert.Single(reader.GetXerActivityCode(path));
            var mapping = new List<UserDefinedField>
            {
                new UserDefinedField { SelectedRenneBex = "UDF01", PrimaveraSelectedType = phase.ActivityScopeType, SelectedPrimavera = phase.ActivityCode, PrimaveraSelectedDBFile = path, PrimaveraSelectedDBFileType = ProjectTypes.XER.ToString() },
                new UserDefinedField { SelectedRenneBex = "UDF02", PrimaveraSelectedType = "None", SelectedPrimavera = "Select Type" },
            };
            List<ProjectTask> leaves = tasks.Where(t => t.ProjectFlagNode == "N" && t.ProjectFileType == ProjectTypes.XER.ToString() && t.Notes == path).ToList();

            // The view model's constructor subscribes handlers taking WPF controls (XamGrid), which
            // Mono cannot load; the mapping itself uses no state of it.
            var viewModel = (ActivitiesViewModel)FormatterServices.GetUninitializedObject(typeof(ActivitiesViewModel));
            AsyncVoid.Run(() => viewModel.SaveChangesPostTask(mapping, leaves, ProjectTypes.XER.ToString()));

            ProjectTask dig = leaves.Single(t => t.TaskName == "Dig"), pour = leaves.Single(t => t.TaskName == "Pour");
            Assert.Equal("Phase", dig.UDF01_TYPE);
            Assert.Equal("Civil", dig.UDF01_CODE);
            Assert.Null(dig.UDF02_TYPE);
            Assert.Null(pour.UDF01_TYPE);
            Assert.Null(pour.UDF01_CODE);
        }

        [Fact]
        public void AnExcelProjectKeepsItsLateAndBaselineDatesApart()
        {
            // A sheet in the template's columns, as CreateGridGanttActivities reads an opened Excel project.
            var workbook = new Workbook();
            Worksheet sheet = workbook.Worksheets.Add("Template");
            var row = new Dictionary<string, string> { ["Activity ID"] = "1", ["Activity Name"] = "Dig", ["Start"] = "2024-03-04", ["Finish"] = "2024-03-08",
                ["Late Start"] = "2024-03-11", ["Late Finish"] = "2024-03-15", ["Baseline Start"] = "2024-03-01", ["Baseline Finish"] = "2024-03-07" };
            string[] headers = ImportExcelColumnParameters.columnLookup.Keys.ToArray();
            for (int col = 0; col < headers.Length; col++)
            {
                sheet.Rows[0].Cells[col].Value = headers[col];
                if (row.ContainsKey(headers[col]))
                    sheet.Rows[1].Cells[col].Value = row[headers[col]];
            }
            string excel = Path.Combine(dir, "Plan.xlsx");
            using (var stream = File.Create(excel))
                workbook.Save(stream);

            var viewModel = (ActivitiesViewModel)FormatterServices.GetUninitializedObject(typeof(ActivitiesViewModel));
            var excelTasks = new List<ProjectTask>();
            typeof(ActivitiesViewModel).GetMethod("CreateActivityListForExcel", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(viewModel, new object[] { new ProjectsItem { Path = excel, UniqueNodeId = "node-1" }, excelTasks, new List<ExtendedProjectTask>() });

            ProjectTask dig = Assert.Single(excelTasks);
            Assert.Equal("11 15 1 7", string.Join(" ", new[] { dig.LateStartDate, dig.LateFinishDate, dig.BaselineStartDate, dig.BaselineFinishDate }.Select(d => d?.Day)));
        }
    }
}
