/*
 * Registers and fills named parameters on MySqlCommand objects that insert task, predecessor,
 * successor and resource records into MySQL. Each record kind has an init method and a set method.
 * The init method adds every parameter once, with an empty string for text columns and null for
 * date columns. The set method looks each parameter up by name and overwrites its Value from one
 * record. The required order is one init per command, then one set per row before each execution.
 * The predecessor, successor and resource setters read Task_ID through the record's Tasks
 * reference, so those records need that reference loaded.
 */
using System.Runtime.Caching;
using Aspose.Tasks;
using Aspose.Tasks.Saving;
using Inf = Infragistics.Windows;
using System.Data.SqlClient;
using System.Data;
using System.Data.Entity;
using System.Data.SQLite;
using SQLite.CodeFirst;
using MySql.Data.Types;
using MySql.Data.MySqlClient;
using RenneBex.Business;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;

using RenneBex.Business.DBModels;

using TableRow = System.Data.DataRow;


namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        #region MySQL editions of methods

        /// <summary>
        /// Registers every parameter the task insert statement uses, so one command can be reused
        /// for many rows. Call it once per command: a second call would add each name again. Each
        /// name here must match its placeholder in the SQL text and the lookup in
        /// setTaskCommandParamsMySQL exactly, because the setter finds parameters by name and does
        /// not add any that are missing.
        /// </summary>
        private static void initTaskCommandParamsMySQL(MySqlCommand cmd)
        {
            // Text columns start with an empty string so the parameter gets a string type now.
            // setTaskCommandParamsMySQL replaces every one of these values before the command
            // runs, so the placeholder itself is never stored.
            cmd.Parameters.AddWithValue("@ActivityCalendar", "");
            cmd.Parameters.AddWithValue("@ActivityResources", "");
            cmd.Parameters.AddWithValue("@ActivityStatus", "");
            // Durations, floats and unit counts are grouped with the text columns and start as
            // empty strings. Only the start, finish and other date columns start as null, so a new
            // date column added here would take null to match them.
            cmd.Parameters.AddWithValue("@ActualDuration", "");
            // Date columns start with null, so no type is fixed here. The type follows whatever
            // value the setter assigns later.
            cmd.Parameters.AddWithValue("@ActualFinish", null);
            // The spelling "Labour" here, beside "Labor" in the neighbouring names, matches the
            // TaskTable property and the setter's lookup. It has to be kept exactly as it is,
            // because a lookup by a corrected name would find no parameter.
            cmd.Parameters.AddWithValue("@ActualLaborUnit", "");
            cmd.Parameters.AddWithValue("@ActualNonLabourUnit", "");
            cmd.Parameters.AddWithValue("@ActualStart", null);
            cmd.Parameters.AddWithValue("@AddedBy", "");
            cmd.Parameters.AddWithValue("@Critical", "");
            cmd.Parameters.AddWithValue("@AtCompletionLaborUnit", "");
            cmd.Parameters.AddWithValue("@AtCompletionNonlaborUnit", "");
            cmd.Parameters.AddWithValue("@BaselineDuration", "");
            cmd.Parameters.AddWithValue("@BaselineFinishDate", null);
            cmd.Parameters.AddWithValue("@BaselineStartDate", null);
            // "Baseling" is spelled the same way here, in the setter and on the TaskTable
            // properties. Renaming only one of these places breaks the name lookup for that
            // column.
            cmd.Parameters.AddWithValue("@BaselingLaborUnit", "");
            cmd.Parameters.AddWithValue("@BaselingNonlaborUnit", "");
            cmd.Parameters.AddWithValue("@BudgetLaborUnit", "");
            cmd.Parameters.AddWithValue("@BudgetNonlaborUnit", "");
            cmd.Parameters.AddWithValue("@Completion", "");
            cmd.Parameters.AddWithValue("@DateAdded", null);
            cmd.Parameters.AddWithValue("@DurationType", "");
            cmd.Parameters.AddWithValue("@EarlyFinish", null);
            cmd.Parameters.AddWithValue("@EarlyStart", null);
            cmd.Parameters.AddWithValue("@Finish", null);
            cmd.Parameters.AddWithValue("@FloatPath", "");
            cmd.Parameters.AddWithValue("@FreeFloat", "");
            cmd.Parameters.AddWithValue("@LastUpdated", null);
            cmd.Parameters.AddWithValue("@LateFinish", null);
            cmd.Parameters.AddWithValue("@LateStart", null);
            cmd.Parameters.AddWithValue("@OriginalDuration", "");
            cmd.Parameters.AddWithValue("@ParentWBS", "");
            cmd.Parameters.AddWithValue("@PercentComplete", "");
            cmd.Parameters.AddWithValue("@PredecessorList", "");
            // The constraint is split into a date part and a type part. The date part starts as
            // null like the other dates, and the type part starts as text. The setter fills each
            // one from its own TaskTable property.
            cmd.Parameters.AddWithValue("@PrimaryConstraint_Date", null);
            cmd.Parameters.AddWithValue("@PrimaryConstraint_Type", "");
            cmd.Parameters.AddWithValue("@PrimaryResourceName", "");
            // Elsewhere in DataManager, GetTasks reads this field back. A value of "F" keeps a
            // task out of the leaf cache, and "F" or "P" keep it out of link, resource and code
            // assignment. The value is copied through unchanged, so those comparisons see exactly
            // what was stored.
            cmd.Parameters.AddWithValue("@ProjectFlagNode", "");
            cmd.Parameters.AddWithValue("@ProjectID", "");
            // Both project keys are stored. On the SQLite side, task rows are selected by
            // ProjGUID, while the link, resource and code rows are selected by ProjectID, so a
            // mismatch between the two keys splits a project's rows apart.
            cmd.Parameters.AddWithValue("@ProjGUID", "");
            cmd.Parameters.AddWithValue("@RemainingDuration", "");
            cmd.Parameters.AddWithValue("@RemainingLaborUnit", "");
            cmd.Parameters.AddWithValue("@RemainingNonlaborUnit", "");
            cmd.Parameters.AddWithValue("@ResourceID", "");
            cmd.Parameters.AddWithValue("@Start", null);
            cmd.Parameters.AddWithValue("@SuccessorList", "");
            cmd.Parameters.AddWithValue("@TaskId", "");
            cmd.Parameters.AddWithValue("@TaskName", "");
            cmd.Parameters.AddWithValue("@TaskWbsId", "");
            cmd.Parameters.AddWithValue("@TotalFloat", "");
            cmd.Parameters.AddWithValue("@WBSCode", "");
            cmd.Parameters.AddWithValue("@WbsID", "");
            cmd.Parameters.AddWithValue("@WBSName", "");
            cmd.Parameters.AddWithValue("@ProjectType", "");
            cmd.Parameters.AddWithValue("@ActivityPercentCompleteType", "");
            cmd.Parameters.AddWithValue("@ScheduledStart", null);
            cmd.Parameters.AddWithValue("@ScheduledFinish", null);
            cmd.Parameters.AddWithValue("@UniqueRefID", "");
            cmd.Parameters.AddWithValue("@ProjectShortName", "");
            cmd.Parameters.AddWithValue("@ProjectName", "");
            cmd.Parameters.AddWithValue("@FilePath", "");
            // ProjectType and ProjectFileType are two separate parameters, each filled from its
            // own TaskTable property. One does not derive the other.
            cmd.Parameters.AddWithValue("@ProjectFileType", "");
            // The custom user field pairs go up to Udf010, not Udf10. That spelling must be kept
            // the same here, in the setter and in the SQL text.
            cmd.Parameters.AddWithValue("@Udf01Type", "");
            cmd.Parameters.AddWithValue("@Udf02Type", "");
            cmd.Parameters.AddWithValue("@Udf03Type", "");
            cmd.Parameters.AddWithValue("@Udf04Type", "");
            cmd.Parameters.AddWithValue("@Udf05Type", "");
            cmd.Parameters.AddWithValue("@Udf06Type", "");
            cmd.Parameters.AddWithValue("@Udf07Type", "");
            cmd.Parameters.AddWithValue("@Udf08Type", "");
            cmd.Parameters.AddWithValue("@Udf09Type", "");
            cmd.Parameters.AddWithValue("@Udf010Type", "");
            // The codes use the same 01 to 010 numbering as the types. The setter fills UdfNNType
            // and UdfNNCode from the TaskTable properties with the same number, so slot 05's type
            // and code stay together.
            cmd.Parameters.AddWithValue("@Udf01Code", "");
            cmd.Parameters.AddWithValue("@Udf02Code", "");
            cmd.Parameters.AddWithValue("@Udf03Code", "");
            cmd.Parameters.AddWithValue("@Udf04Code", "");
            cmd.Parameters.AddWithValue("@Udf05Code", "");
            cmd.Parameters.AddWithValue("@Udf06Code", "");
            cmd.Parameters.AddWithValue("@Udf07Code", "");
            cmd.Parameters.AddWithValue("@Udf08Code", "");
            cmd.Parameters.AddWithValue("@Udf09Code", "");
            cmd.Parameters.AddWithValue("@Udf010Code", "");
        }
        /// <summary>
        /// Copies one task record onto a command already prepared by initTaskCommandParamsMySQL.
        /// Every value is overwritten, so no value from the previous row carries over to the next.
        /// Parameters are matched by name, so the order of these assignments does not matter. For
        /// example, ScheduledFinish is set before ScheduledStart, the reverse of the init order,
        /// with no effect on the result.
        /// </summary>
        private static void setTaskCommandParamsMySQL(MySqlCommand cmd, TaskTable task)
        {
            // Each value is assigned as it is, with no trimming, default or conversion. The insert
            // therefore receives exactly what the TaskTable holds, including null for any property
            // that holds null.
            cmd.Parameters["@ActivityCalendar"].Value = task.ActivityCalendar;
            cmd.Parameters["@ActivityResources"].Value = task.ActivityResources;
            cmd.Parameters["@ActivityStatus"].Value = task.ActivityStatus;
            cmd.Parameters["@ActualDuration"].Value = task.ActualDuration;
            // Nullable date values pass straight through. A record without an actual finish leaves
            // this parameter holding null instead of the value from the previous row.
            cmd.Parameters["@ActualFinish"].Value = task.ActualFinish;
            cmd.Parameters["@ActualLaborUnit"].Value = task.ActualLaborUnit;
            cmd.Parameters["@ActualNonLabourUnit"].Value = task.ActualNonLabourUnit;
            cmd.Parameters["@ActualStart"].Value = task.ActualStart;
            cmd.Parameters["@AddedBy"].Value = task.AddedBy;
            cmd.Parameters["@Critical"].Value = task.Critical;
            cmd.Parameters["@AtCompletionLaborUnit"].Value = task.AtCompletionLaborUnit;
            cmd.Parameters["@AtCompletionNonlaborUnit"].Value = task.AtCompletionNonlaborUnit;
            cmd.Parameters["@BaselineDuration"].Value = task.BaselineDuration;
            cmd.Parameters["@BaselineFinishDate"].Value = task.BaselineFinishDate;
            cmd.Parameters["@BaselineStartDate"].Value = task.BaselineStartDate;
            cmd.Parameters["@BaselingLaborUnit"].Value = task.BaselingLaborUnit;
            cmd.Parameters["@BaselingNonlaborUnit"].Value = task.BaselingNonlaborUnit;
            cmd.Parameters["@BudgetLaborUnit"].Value = task.BudgetLaborUnit;
            cmd.Parameters["@BudgetNonlaborUnit"].Value = task.BudgetNonlaborUnit;
            cmd.Parameters["@Completion"].Value = task.Completion;
            cmd.Parameters["@DateAdded"].Value = task.DateAdded;
            cmd.Parameters["@DurationType"].Value = task.DurationType;
            cmd.Parameters["@EarlyFinish"].Value = task.EarlyFinish;
            cmd.Parameters["@EarlyStart"].Value = task.EarlyStart;
            cmd.Parameters["@Finish"].Value = task.Finish;
            cmd.Parameters["@FloatPath"].Value = task.FloatPath;
            cmd.Parameters["@FreeFloat"].Value = task.FreeFloat;
            cmd.Parameters["@LastUpdated"].Value = task.LastUpdated;
            cmd.Parameters["@LateFinish"].Value = task.LateFinish;
            cmd.Parameters["@LateStart"].Value = task.LateStart;
            cmd.Parameters["@OriginalDuration"].Value = task.OriginalDuration;
            cmd.Parameters["@ParentWBS"].Value = task.ParentWBS;
            cmd.Parameters["@PercentComplete"].Value = task.PercentComplete;
            cmd.Parameters["@PredecessorList"].Value = task.PredecessorList;
            cmd.Parameters["@PrimaryConstraint_Date"].Value = task.PrimaryConstraint_Date;
            cmd.Parameters["@PrimaryConstraint_Type"].Value = task.PrimaryConstraint_Type;
            cmd.Parameters["@PrimaryResourceName"].Value = task.PrimaryResourceName;
            cmd.Parameters["@ProjectFlagNode"].Value = task.ProjectFlagNode;
            cmd.Parameters["@ProjectID"].Value = task.ProjectID;
            cmd.Parameters["@ProjGUID"].Value = task.ProjGUID;
            cmd.Parameters["@RemainingDuration"].Value = task.RemainingDuration;
            cmd.Parameters["@RemainingLaborUnit"].Value = task.RemainingLaborUnit;
            cmd.Parameters["@RemainingNonlaborUnit"].Value = task.RemainingNonlaborUnit;
            cmd.Parameters["@ResourceID"].Value = task.ResourceID;
            cmd.Parameters["@Start"].Value = task.Start;
            cmd.Parameters["@SuccessorList"].Value = task.SuccessorList;
            // The TaskId set here is the same value that the predecessor, successor and resource
            // setters later write into their own @Task_ID, read through each record's Tasks
            // reference. This is what ties those rows to this task row.
            cmd.Parameters["@TaskId"].Value = task.TaskId;
            cmd.Parameters["@TaskName"].Value = task.TaskName;
            cmd.Parameters["@TaskWbsId"].Value = task.TaskWbsId;
            cmd.Parameters["@TotalFloat"].Value = task.TotalFloat;
            cmd.Parameters["@WBSCode"].Value = task.WBSCode;
            cmd.Parameters["@WbsID"].Value = task.WbsID;
            cmd.Parameters["@WBSName"].Value = task.WBSName;
            cmd.Parameters["@ProjectType"].Value = task.ProjectType;
            cmd.Parameters["@ActivityPercentCompleteType"].Value = task.ActivityPercentCompleteType;
            cmd.Parameters["@ScheduledFinish"].Value = task.ScheduledFinish;
            cmd.Parameters["@ScheduledStart"].Value = task.ScheduledStart;
            cmd.Parameters["@UniqueRefID"].Value = task.UniqueRefID;
            cmd.Parameters["@ProjectShortName"].Value = task.ProjectShortName;
            cmd.Parameters["@ProjectName"].Value = task.ProjectName;
            cmd.Parameters["@FilePath"].Value = task.FilePath;
            cmd.Parameters["@ProjectFileType"].Value = task.ProjectFileType;
            // All ten type values and all ten code values are overwritten on each call. A task
            // that uses only two custom slots still writes slots 03 to 010 from its own
            // properties, not from the previous row.
            cmd.Parameters["@Udf01Type"].Value = task.Udf01Type;
            cmd.Parameters["@Udf02Type"].Value = task.Udf02Type;
            cmd.Parameters["@Udf03Type"].Value = task.Udf03Type;
            cmd.Parameters["@Udf04Type"].Value = task.Udf04Type;
            cmd.Parameters["@Udf05Type"].Value = task.Udf05Type;
            cmd.Parameters["@Udf06Type"].Value = task.Udf06Type;
            cmd.Parameters["@Udf07Type"].Value = task.Udf07Type;
            cmd.Parameters["@Udf08Type"].Value = task.Udf08Type;
            cmd.Parameters["@Udf09Type"].Value = task.Udf09Type;
            cmd.Parameters["@Udf010Type"].Value = task.Udf010Type;
            cmd.Parameters["@Udf01Code"].Value = task.Udf01Code;
            cmd.Parameters["@Udf02Code"].Value = task.Udf02Code;
            cmd.Parameters["@Udf03Code"].Value = task.Udf03Code;
            cmd.Parameters["@Udf04Code"].Value = task.Udf04Code;
            cmd.Parameters["@Udf05Code"].Value = task.Udf05Code;
            cmd.Parameters["@Udf06Code"].Value = task.Udf06Code;
            cmd.Parameters["@Udf07Code"].Value = task.Udf07Code;
            cmd.Parameters["@Udf08Code"].Value = task.Udf08Code;
            cmd.Parameters["@Udf09Code"].Value = task.Udf09Code;
            cmd.Parameters["@Udf010Code"].Value = task.Udf010Code;
        }
        /// <summary>
        /// Registers the predecessor insert parameters on a fresh command, once per command. A
        /// second call on the same command adds each name a second time. The set of names differs
        /// from the task set, so a task-prepared command cannot be filled by the predecessor
        /// setter.
        /// </summary>
        private static void initPredCommandParamsMySQL(MySqlCommand cmd)
        {
            // Both @Lags and @Lag exist, filled from the record's Lags and Lag properties. They
            // differ only by the trailing "s", so an edit that drops or adds that letter writes
            // one value into the other's slot.
            cmd.Parameters.AddWithValue("@Lags", "");
            cmd.Parameters.AddWithValue("@Relations", "");
            cmd.Parameters.AddWithValue("@Predecessor", "");
            cmd.Parameters.AddWithValue("@Lag", "");
            cmd.Parameters.AddWithValue("@Activity_ID", "");
            cmd.Parameters.AddWithValue("@Activity_Name", "");
            cmd.Parameters.AddWithValue("@Activity_Status", "");
            cmd.Parameters.AddWithValue("@Resource_Name", "");
            // Names such as @Critical, @Start, @Finish and @ProjectID also appear in the task
            // parameter set. Each set lives on its own command, so the two never collide.
            cmd.Parameters.AddWithValue("@Critical", "");
            cmd.Parameters.AddWithValue("@Driving", "");
            // The four date pairs start with null and receive their types from the values assigned
            // in setPredecessorCommandParamsMySQL.
            cmd.Parameters.AddWithValue("@Start", null);
            cmd.Parameters.AddWithValue("@Finish", null);
            cmd.Parameters.AddWithValue("@Early_Start", null);
            cmd.Parameters.AddWithValue("@Early_Finish", null);
            cmd.Parameters.AddWithValue("@Late_Start", null);
            cmd.Parameters.AddWithValue("@Late_Finish", null);
            cmd.Parameters.AddWithValue("@Free_Float", "");
            cmd.Parameters.AddWithValue("@Total_Float", "");
            cmd.Parameters.AddWithValue("@WBS_Name", "");
            // @Task_ID starts as text, but its final value is the owning task's TaskId and is not
            // a field of the predecessor record itself.
            cmd.Parameters.AddWithValue("@Task_ID", "");
            cmd.Parameters.AddWithValue("@Remaining_Duration", "");
            // ProjectID is registered last, and the setter fills it from the record, not from the
            // owning task.
            cmd.Parameters.AddWithValue("@ProjectID", "");
        }
        /// <summary>
        /// Fills a prepared predecessor command from one record. The record must have its Tasks
        /// reference loaded: Task_ID is read through it, and a null reference throws before the row
        /// is written.
        /// </summary>
        private static void setPredecessorCommandParamsMySQL(MySqlCommand cmd, PredecessorTable predecessor)
        {
            cmd.Parameters["@Lags"].Value = predecessor.Lags;
            cmd.Parameters["@Relations"].Value = predecessor.Relations;
            cmd.Parameters["@Predecessor"].Value = predecessor.Predecessor;
            cmd.Parameters["@Lag"].Value = predecessor.Lag;
            cmd.Parameters["@Activity_ID"].Value = predecessor.Activity_ID;
            cmd.Parameters["@Activity_Name"].Value = predecessor.Activity_Name;
            cmd.Parameters["@Activity_Status"].Value = predecessor.Activity_Status;
            cmd.Parameters["@Resource_Name"].Value = predecessor.Resource_Name;
            cmd.Parameters["@Critical"].Value = predecessor.Critical;
            cmd.Parameters["@Driving"].Value = predecessor.Driving;
            cmd.Parameters["@Start"].Value = predecessor.Start;
            cmd.Parameters["@Finish"].Value = predecessor.Finish;
            cmd.Parameters["@Early_Start"].Value = predecessor.Early_Start;
            cmd.Parameters["@Early_Finish"].Value = predecessor.Early_Finish;
            cmd.Parameters["@Late_Start"].Value = predecessor.Late_Start;
            cmd.Parameters["@Late_Finish"].Value = predecessor.Late_Finish;
            cmd.Parameters["@Free_Float"].Value = predecessor.Free_Float;
            cmd.Parameters["@Total_Float"].Value = predecessor.Total_Float;
            cmd.Parameters["@WBS_Name"].Value = predecessor.WBS_Name;
            // The task id comes from the owning task, not from a field on the predecessor record.
            // This links the stored row to its task's TaskId.
            cmd.Parameters["@Task_ID"].Value = predecessor.Tasks.TaskId;
            cmd.Parameters["@Remaining_Duration"].Value = predecessor.Remaining_Duration;
            // ProjectID comes from the predecessor record itself. Nothing here compares it with
            // the owning task's ProjectID, so the two can differ if the record was built that way.
            cmd.Parameters["@ProjectID"].Value = predecessor.ProjectID;
        }
        private static void initSuccCommandParamsMySQL(MySqlCommand cmd)
        {
            cmd.Parameters.AddWithValue("@Lags", "");
            cmd.Parameters.AddWithValue("@Relations", "");
            // This one name is the only difference from the predecessor set. As a result, a
            // command prepared by the predecessor init lacks @Successor, and a command prepared by
            // this init lacks @Predecessor.
            cmd.Parameters.AddWithValue("@Successor", "");
            cmd.Parameters.AddWithValue("@Lag", "");
            cmd.Parameters.AddWithValue("@Activity_ID", "");
            cmd.Parameters.AddWithValue("@Activity_Name", "");
            cmd.Parameters.AddWithValue("@Activity_Status", "");
            cmd.Parameters.AddWithValue("@Resource_Name", "");
            cmd.Parameters.AddWithValue("@Critical", "");
            cmd.Parameters.AddWithValue("@Driving", "");
            cmd.Parameters.AddWithValue("@Start", null);
            cmd.Parameters.AddWithValue("@Finish", null);
            cmd.Parameters.AddWithValue("@Early_Start", null);
            cmd.Parameters.AddWithValue("@Early_Finish", null);
            cmd.Parameters.AddWithValue("@Late_Start", null);
            cmd.Parameters.AddWithValue("@Late_Finish", null);
            cmd.Parameters.AddWithValue("@Free_Float", "");
            cmd.Parameters.AddWithValue("@Total_Float", "");
            cmd.Parameters.AddWithValue("@WBS_Name", "");
            cmd.Parameters.AddWithValue("@Task_ID", "");
            cmd.Parameters.AddWithValue("@Remaining_Duration", "");
            cmd.Parameters.AddWithValue("@ProjectID", "");
        }
        /// <summary>
        /// Fills a prepared successor command from one record. As with predecessors, the Tasks
        /// reference must be loaded, because Task_ID is read through it.
        /// </summary>
        private static void setSuccessorCommandParamsMySQL(MySqlCommand cmd, SuccessorTable successor)
        {
            // This setter assumes initSuccCommandParamsMySQL prepared cmd. Given a command
            // prepared for predecessors, @Lags and @Relations would be overwritten first, and then
            // the @Successor lookup would fail, leaving the command half-filled.
            cmd.Parameters["@Lags"].Value = successor.Lags;
            cmd.Parameters["@Relations"].Value = successor.Relations;
            cmd.Parameters["@Successor"].Value = successor.Successor;
            cmd.Parameters["@Lag"].Value = successor.Lag;
            cmd.Parameters["@Activity_ID"].Value = successor.Activity_ID;
            cmd.Parameters["@Activity_Name"].Value = successor.Activity_Name;
            cmd.Parameters["@Activity_Status"].Value = successor.Activity_Status;
            cmd.Parameters["@Resource_Name"].Value = successor.Resource_Name;
            cmd.Parameters["@Critical"].Value = successor.Critical;
            cmd.Parameters["@Driving"].Value = successor.Driving;
            cmd.Parameters["@Start"].Value = successor.Start;
            cmd.Parameters["@Finish"].Value = successor.Finish;
            cmd.Parameters["@Early_Start"].Value = successor.Early_Start;
            cmd.Parameters["@Early_Finish"].Value = successor.Early_Finish;
            cmd.Parameters["@Late_Start"].Value = successor.Late_Start;
            cmd.Parameters["@Late_Finish"].Value = successor.Late_Finish;
            cmd.Parameters["@Free_Float"].Value = successor.Free_Float;
            cmd.Parameters["@Total_Float"].Value = successor.Total_Float;
            cmd.Parameters["@WBS_Name"].Value = successor.WBS_Name;
            // Links the successor row to its owning task's TaskId. A record with no task loaded
            // fails here.
            cmd.Parameters["@Task_ID"].Value = successor.Tasks.TaskId;
            cmd.Parameters["@Remaining_Duration"].Value = successor.Remaining_Duration;
            // As with predecessors, ProjectID is taken from the successor record, not from its
            // Tasks reference.
            cmd.Parameters["@ProjectID"].Value = successor.ProjectID;
        }
        /// <summary>
        /// Registers the resource insert parameters once per command. Resource_Start is the only
        /// date parameter; it starts with null and takes its type from the assigned value.
        /// </summary>
        private static void initResourceCommandParamsMySQL(MySqlCommand cmd)
        {
            // Registers the resource insert parameters. The names are specific to resources, with
            // the exception of @Task_ID and @ProjectID, which match the link sets.
            cmd.Parameters.AddWithValue("@Resource_Name", "");
            cmd.Parameters.AddWithValue("@Resource_ID", "");
            cmd.Parameters.AddWithValue("@Role_Id", "");
            cmd.Parameters.AddWithValue("@Calendar_Id", "");
            cmd.Parameters.AddWithValue("@Resource_Type", "");
            cmd.Parameters.AddWithValue("@Resource_Start", null);
            cmd.Parameters.AddWithValue("@Max_Units", "");
            cmd.Parameters.AddWithValue("@Default_Units", "");
            cmd.Parameters.AddWithValue("@OverTime_Factor", "");
            cmd.Parameters.AddWithValue("@Standard_Rate", "");
            cmd.Parameters.AddWithValue("@Currency", "");
            cmd.Parameters.AddWithValue("@Calendar", "");
            cmd.Parameters.AddWithValue("@Primary_Role", "");
            cmd.Parameters.AddWithValue("@Unit_Of_Measure", "");
            cmd.Parameters.AddWithValue("@Resource_Code", "");
            cmd.Parameters.AddWithValue("@Title", "");
            cmd.Parameters.AddWithValue("@Employee_Code", "");
            cmd.Parameters.AddWithValue("@Office_Phone", "");
            cmd.Parameters.AddWithValue("@Email_Address", "");
            // Parent_Resource_Id starts as text like the other identifiers. The setter copies the
            // record's value without checking that a resource with that id exists.
            cmd.Parameters.AddWithValue("@Parent_Resource_Id", "");
            // Filled from the owning task's TaskId rather than from a field on the resource, the
            // same as in the predecessor and successor setters.
            cmd.Parameters.AddWithValue("@Task_ID", "");
            cmd.Parameters.AddWithValue("@Cost_Unit_Of_Resource", "");
            cmd.Parameters.AddWithValue("@ProjectID", "");
        }
        /// <summary>
        /// Fills a prepared resource command from one record. Every parameter is overwritten on
        /// each call, so rows do not leak values into each other when the command is reused.
        /// </summary>
        private static void setResourceCommandParamsMySQL(MySqlCommand cmd, ResourceTable resource)
        {
            // The values are written in the same order as they were registered. Because each one
            // is found by name, reordering these lines does not change the stored row.
            cmd.Parameters["@Resource_Name"].Value = resource.Resource_Name;
            cmd.Parameters["@Resource_ID"].Value = resource.Resource_ID;
            cmd.Parameters["@Role_Id"].Value = resource.Role_Id;
            cmd.Parameters["@Calendar_Id"].Value = resource.Calendar_Id;
            cmd.Parameters["@Resource_Type"].Value = resource.Resource_Type;
            // Resource_Start is the only nullable date in this set. A resource without a start
            // date leaves the parameter holding null rather than the previous resource's date.
            cmd.Parameters["@Resource_Start"].Value = resource.Resource_Start;
            cmd.Parameters["@Max_Units"].Value = resource.Max_Units;
            cmd.Parameters["@Default_Units"].Value = resource.Default_Units;
            cmd.Parameters["@OverTime_Factor"].Value = resource.OverTime_Factor;
            cmd.Parameters["@Standard_Rate"].Value = resource.Standard_Rate;
            cmd.Parameters["@Currency"].Value = resource.Currency;
            cmd.Parameters["@Calendar"].Value = resource.Calendar;
            cmd.Parameters["@Primary_Role"].Value = resource.Primary_Role;
            cmd.Parameters["@Unit_Of_Measure"].Value = resource.Unit_Of_Measure;
            cmd.Parameters["@Resource_Code"].Value = resource.Resource_Code;
            cmd.Parameters["@Title"].Value = resource.Title;
            cmd.Parameters["@Employee_Code"].Value = resource.Employee_Code;
            cmd.Parameters["@Office_Phone"].Value = resource.Office_Phone;
            cmd.Parameters["@Email_Address"].Value = resource.Email_Address;
            cmd.Parameters["@Parent_Resource_Id"].Value = resource.Parent_Resource_Id;
            // The resource row is tied to a task through the Tasks reference, which must be
            // loaded; a null reference throws here. ProjectID is taken from the resource itself,
            // not from that task.
            cmd.Parameters["@Task_ID"].Value = resource.Tasks.TaskId;
            cmd.Parameters["@Cost_Unit_Of_Resource"].Value = resource.Cost_Unit_Of_Resource;
            cmd.Parameters["@ProjectID"].Value = resource.ProjectID;
        }
        #endregion
    }
}
