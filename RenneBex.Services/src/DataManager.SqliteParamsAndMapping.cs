/*
 * Copies schedule data from in-memory project models into row objects for SQLite tables, and from
 * those rows onto the named parameters of prepared SQLite commands. GetTaskTableItem turns a
 * ProjectTask into a TaskTable row. The other mapping methods build predecessor, successor and
 * resource rows that keep a reference to that TaskTable in Tasks and take its ProjGUID as their
 * ProjectID. The set...CommandParams methods then write one row's values into a command whose
 * parameters were already added under matching names. A caller can prepare a command once and bind
 * it again for each row. All methods are static and share no state, and many numeric values become
 * strings during mapping rather than during binding.
 */
using Aspose.Tasks;
using Aspose.Tasks.Saving;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Infragistics.Windows.DataPresenter;
using Newtonsoft.Json;
using RenneBex.Business;
using RenneBex.Business.DBModels;
using RenneBex.Business.Gantt;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using SQLite.CodeFirst;
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.Entity;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Globalization;
using System.Net.Http;

namespace RenneBex.Services
{
    public partial class DataManager : IDataManager
    {
        #region --Private Methods

        #region --DB Commands

        /// <summary>
        /// Writes one successor row's values into a prepared command. Each name is looked up in
        /// cmd.Parameters, and that lookup only finds parameters already added to the command, so
        /// every name used here must have been declared beforehand. A missing name makes the lookup
        /// fail rather than adding a parameter. Values go across exactly as the row holds them,
        /// with no conversion in this method.
        /// </summary>
        private static void setSuccessorCommandParams(SQLiteCommand cmd, SuccessorTable successor)
        {
            // @Lags and @Lag are separate parameters fed from separate properties, so renaming
            // either one has to be matched in the command's parameter list.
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
            // The task key is read through the linked TaskTable rather than from a column on the
            // successor row. successor.Tasks must therefore be set before this call;
            // MapSuccessorDetails sets it from its tblActivity argument.
            cmd.Parameters["@Tasks_ID"].Value = successor.Tasks.TaskId;
            cmd.Parameters["@Remaining_Duration"].Value = successor.Remaining_Duration;
            // For rows built by MapSuccessorDetails, this value is the owning task's ProjGUID
            // rather than its ProjectID.
            cmd.Parameters["@ProjectID"].Value = successor.ProjectID;
        }

        private static void setPredecessorCommandParams(SQLiteCommand cmd, PredecessorTable predecessor)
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
            // As in the successor binder, predecessor.Tasks must be non-null here, because the
            // task key comes from the linked TaskTable.
            cmd.Parameters["@Tasks_ID"].Value = predecessor.Tasks.TaskId;
            cmd.Parameters["@Remaining_Duration"].Value = predecessor.Remaining_Duration;
            cmd.Parameters["@ProjectID"].Value = predecessor.ProjectID;
        }

        /// <summary>
        /// Binds one UDF row: the task key, the code type's scope, the code type, the code name and
        /// the project key.
        /// </summary>
        private static void setUdfCommandParams(SQLiteCommand cmd, UDFTable udf)
        {
            // @task_id comes from the row's own Task_Id property. The successor and predecessor
            // binders instead read the id through their linked Tasks object.
            cmd.Parameters["@task_id"].Value = udf.Task_Id;
            cmd.Parameters["@actv_code_type_scope"].Value = udf.Actv_code_type_scope;
            cmd.Parameters["@actv_code_type"].Value = udf.Actv_code_type;
            cmd.Parameters["@actv_code_name"].Value = udf.Actv_code_name;
            cmd.Parameters["@ProjectID"].Value = udf.ProjectID;
        }

        /// <summary>
        /// Binds every column of a TaskTable row, including all twenty UDF type and code slots, so
        /// the command must declare each of these parameters. Dates and text pass through
        /// unchanged. For rows built by GetTaskTableItem, the quantities and durations are already
        /// strings by this point.
        /// </summary>
        private static void setTaskCommandParams(SQLiteCommand cmd, TaskTable task)
        {
            cmd.Parameters["@ActivityCalendar"].Value = task.ActivityCalendar;
            cmd.Parameters["@ActivityResources"].Value = task.ActivityResources;
            cmd.Parameters["@ActivityStatus"].Value = task.ActivityStatus;
            cmd.Parameters["@ActualDuration"].Value = task.ActualDuration;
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
            // Both ProjectID and ProjGUID are bound. Child rows built by the mapping methods store
            // the task's ProjGUID, not its ProjectID, in their own ProjectID column.
            cmd.Parameters["@ProjectID"].Value = task.ProjectID;
            cmd.Parameters["@ProjGUID"].Value = task.ProjGUID;
            cmd.Parameters["@RemainingDuration"].Value = task.RemainingDuration;
            cmd.Parameters["@RemainingLaborUnit"].Value = task.RemainingLaborUnit;
            cmd.Parameters["@RemainingNonlaborUnit"].Value = task.RemainingNonlaborUnit;
            cmd.Parameters["@ResourceID"].Value = task.ResourceID;
            cmd.Parameters["@Start"].Value = task.Start;
            cmd.Parameters["@SuccessorList"].Value = task.SuccessorList;
            // This is the same value that the successor and predecessor binders read through
            // Tasks.TaskId for their @Tasks_ID parameter.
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
            // For rows from GetTaskTableItem, @ProjectShortName holds ProjectTask.Location and
            // @FilePath holds ProjectTask.Notes. The column names differ from the source property
            // names.
            cmd.Parameters["@ProjectShortName"].Value = task.ProjectShortName;
            cmd.Parameters["@ProjectName"].Value = task.ProjectName;
            cmd.Parameters["@FilePath"].Value = task.FilePath;
            cmd.Parameters["@ProjectFileType"].Value = task.ProjectFileType;
            // The UDF slots are numbered 01 to 09 and then 010, not 10. The parameter names and
            // the row properties both use that spelling, so the two must stay in step.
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
        /// Binds only the ten UDF type and ten UDF code values of a task. No key parameter is set
        /// here, so any parameter that identifies the target row has to be set by the caller
        /// separately.
        /// </summary>
        private static void setUpdateTaskCommandParams(SQLiteCommand cmd, TaskTable task)
        {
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

        #endregion

        #region --Mapping Method

        private static SuccessorTable MapSuccessorDetails(TaskTable tblActivity, PredecessorSuccessorModel successorItem)
        {
            SuccessorTable sucObj = new SuccessorTable();
            sucObj.Tasks = tblActivity;
            sucObj.Activity_ID = successorItem.Activity_ID;
            sucObj.Activity_Name = successorItem.Activity_Name;
            sucObj.Activity_Status = successorItem.Activity_Status;
            sucObj.Relations = successorItem.Relations;
            sucObj.Lag = successorItem.Lag.ToString();
            sucObj.Resource_Name = successorItem.Resource_Name;
            sucObj.Critical = successorItem.Critical;
            sucObj.Driving = successorItem.Driving;
            sucObj.Start = successorItem.Start;
            sucObj.Finish = successorItem.Finish;
            sucObj.Early_Start = successorItem.Early_Start;
            sucObj.Early_Finish = successorItem.Early_Finish;
            sucObj.Late_Start = successorItem.Late_Start;
            sucObj.Late_Finish = successorItem.Late_Finish;
            sucObj.Free_Float = successorItem.Free_Float.ToString();
            sucObj.Total_Float = successorItem.Total_Float.ToString();
            sucObj.Remaining_Duration = successorItem.Remaining_Duration.ToString();
            sucObj.WBS_Name = successorItem.WBS_Name;
            sucObj.Activity_ID = successorItem.Activity_ID;
            sucObj.ProjectID = tblActivity.ProjGUID;
            // The Successor column stores the linked task's Task_id as text, so an id of 1042
            // becomes "1042". This is the value later bound to @Successor.
            sucObj.Successor = successorItem.Task_id.ToString();
            return sucObj;
        }

        /// <summary>
        /// Performs the same field-by-field copy as MapSuccessorDetails but produces a
        /// PredecessorTable. The only difference is that Task_id is stored in Predecessor instead
        /// of Successor.
        /// </summary>
        private static PredecessorTable MapPredecessorDetails(TaskTable tblActivity, PredecessorSuccessorModel predecessorItem)
        {
            PredecessorTable preObj = new PredecessorTable();
            // Linking the owner here is what lets setPredecessorCommandParams read Tasks.TaskId. A
            // PredecessorTable created without Tasks set would fail at that point.
            preObj.Tasks = tblActivity;
            preObj.Activity_ID = predecessorItem.Activity_ID;
            preObj.Activity_Name = predecessorItem.Activity_Name;
            preObj.Activity_Status = predecessorItem.Activity_Status;
            preObj.Relations = predecessorItem.Relations;
            preObj.Lag = predecessorItem.Lag.ToString();
            preObj.Resource_Name = predecessorItem.Resource_Name;
            preObj.Critical = predecessorItem.Critical;
            preObj.Driving = predecessorItem.Driving;
            preObj.Start = predecessorItem.Start;
            preObj.Finish = predecessorItem.Finish;
            preObj.Early_Start = predecessorItem.Early_Start;
            preObj.Early_Finish = predecessorItem.Early_Finish;
            preObj.Late_Start = predecessorItem.Late_Start;
            preObj.Late_Finish = predecessorItem.Late_Finish;
            preObj.Free_Float = predecessorItem.Free_Float.ToString();
            preObj.Total_Float = predecessorItem.Total_Float.ToString();
            preObj.Remaining_Duration = predecessorItem.Remaining_Duration.ToString();
            preObj.WBS_Name = predecessorItem.WBS_Name;
            preObj.Activity_ID = predecessorItem.Activity_ID;
            // ProjectID comes from the owner's ProjGUID, not from the model, so every predecessor
            // of one task carries that task's project key.
            preObj.ProjectID = tblActivity.ProjGUID;
            preObj.Predecessor = predecessorItem.Task_id.ToString();
            return preObj;
        }

        /// <summary>
        /// Converts a ProjectTask into the TaskTable row stored in SQLite. Most fields copy
        /// straight across, but several are taken from differently named sources: ActualStart and
        /// ActualFinish read the ...Modified values, ScheduledStart and ScheduledFinish read
        /// ActivityStartDate and ActivityFinishDate, ProjectShortName reads Location, and FilePath
        /// reads Notes. LastUpdated is stamped with the local DateTime.Now at mapping time, so
        /// mapping the same activity twice gives different timestamps.
        /// </summary>
        private static TaskTable GetTaskTableItem(ProjectTask activity)
        {
            return new TaskTable()
                {
                    ParentWBS = activity.ParentWBS,
                    Start = activity.Start,
                    Finish = activity.Finish,
                    ProjGUID = activity.ProjGUID,
                    TaskId = activity.TaskId,
                    TaskWbsId = activity.TaskWbsId,
                    ProjectID = activity.ProjectID,
                    TaskName = activity.TaskName,
                    ProjectType = activity.ProjectType,
                    ActivityStatus = activity.ActivityStatus,
                    ActualStart = activity.ActualStartModified,
                    ActualFinish = activity.ActualFinishModified,
                    WbsID = activity.WbsID,
                    WBSCode = activity.WBSCode,
                    WBSName = activity.WBSName,
                    OriginalDuration = !activity.OriginalDuration.HasValue ? "0" : activity.OriginalDuration.ToString(),
                    DurationType = activity.DurationType,
                    PrimaryConstraint_Type = activity.PrimaryConstraint_Type,
                    PrimaryConstraint_Date = activity.PrimaryConstraint_Date,
                    ActualDuration = Convert.ToDouble(activity.ProjActualDuration).ToString(),
                    EarlyStart = activity.EarlyStartDate,
                    EarlyFinish = activity.EarlyFinishDate,
                    LateStart = activity.LateStartDate,
                    LateFinish = activity.LateFinishDate,
                    FreeFloat = !activity.FreeFloat.HasValue ? "0" : activity.FreeFloat.ToString(),
                    TotalFloat = activity.TotalFloat.ToString(),
                    FloatPath = activity.FloatPath,
                    AddedBy = activity.AddedBy,
                    DateAdded = activity.DateAdded,
                    ActivityCalendar = activity.ActivityCalendar,
                    Critical = activity.Critical,
                    ActivityResources = activity.ActivityResources,
                    BudgetLaborUnit = !activity.BudgetLaborUnit.HasValue ? "0" : activity.BudgetLaborUnit.ToString(),
                    BudgetNonlaborUnit = !activity.BudgetNonlaborUnit.HasValue ? "0" : activity.BudgetNonlaborUnit.ToString(),
                    ActualLaborUnit = activity.ActualLaborUnit.ToString(),
                    ActualNonLabourUnit = activity.ActualNonLabourUnit.ToString(),
                    AtCompletionLaborUnit = !activity.AtCompletionLaborUnit.HasValue ? "0" : activity.AtCompletionLaborUnit.ToString(),
                    AtCompletionNonlaborUnit = !activity.AtCompletionNonlaborUnit.HasValue ? "0" : activity.AtCompletionNonlaborUnit.ToString(),
                    RemainingLaborUnit = !activity.RemainingLaborUnit.HasValue ? "0" : activity.RemainingLaborUnit.ToString(),
                    RemainingNonlaborUnit = !activity.RemainingNonlaborUnit.HasValue ? "0" : activity.RemainingNonlaborUnit.ToString(),
                    BaselingLaborUnit = !activity.BaselingLaborUnit.HasValue ? "0" : activity.BaselingLaborUnit.ToString(),
                    BaselingNonlaborUnit = !activity.BaselingNonlaborUnit.HasValue ? "0" : activity.BaselingNonlaborUnit.ToString(),
                    PercentComplete = activity.PercentComplete.ToString(),
                    ResourceID = activity.ResourceID,
                    PrimaryResourceName = activity.PrimaryResourceName,
                    RemainingDuration = Convert.ToDouble(activity.ProjRemainingDuration).ToString(),
                    Completion = activity.Completion.ToString(),
                    ActivityPercentCompleteType = activity.ActivityPercentCompleteType,
                    PredecessorList = activity.PredecessorList,
                    SuccessorList = activity.SuccessorList,
                    BaselineStartDate = activity.BaselineStartDate,
                    BaselineFinishDate = activity.BaselineFinishDate,
                    BaselineDuration = activity.BaselineDuration.ToString(),
                    ProjectFlagNode = activity.ProjectFlagNode,
                    ScheduledStart = activity.ActivityStartDate,
                    ScheduledFinish = activity.ActivityFinishDate,
                    LastUpdated = DateTime.Now,
                    UniqueRefID = activity.UniqueRefID,
                    ProjectShortName = activity.Location,
                    ProjectName = activity.ProjectName,
                    FilePath = activity.Notes,
                    Udf01Type = activity.UDF01_TYPE,
                    Udf02Type = activity.UDF02_TYPE,
                    Udf03Type = activity.UDF03_TYPE,
                    Udf04Type = activity.UDF04_TYPE,
                    Udf05Type = activity.UDF05_TYPE,
                    Udf06Type = activity.UDF06_TYPE,
                    Udf07Type = activity.UDF07_TYPE,
                    Udf08Type = activity.UDF08_TYPE,
                    Udf09Type = activity.UDF09_TYPE,
                    Udf010Type = activity.UDF010_TYPE,
                    Udf01Code = activity.UDF01_CODE,
                    Udf02Code = activity.UDF02_CODE,
                    Udf03Code = activity.UDF03_CODE,
                    Udf04Code = activity.UDF04_CODE,
                    Udf05Code = activity.UDF05_CODE,
                    Udf06Code = activity.UDF06_CODE,
                    Udf07Code = activity.UDF07_CODE,
                    Udf08Code = activity.UDF08_CODE,
                    Udf09Code = activity.UDF09_CODE,
                    Udf010Code = activity.UDF010_CODE,
                    ProjectFileType = activity.ProjectFileType
                };
        }

        /// <summary>
        /// Builds a resource row linked to tblActivity, using the owner's ProjGUID as ProjectID
        /// just as the predecessor and successor rows do. The model's Resources_ID feeds
        /// Resource_ID. Default_Units, Max_Units, OverTime_Factor and Standard_Rate are turned into
        /// text with ToString().
        /// </summary>
        private static ResourceTable MapResourceDetails(TaskTable tblActivity, ResourcesModel resourceItem)
        {
            // Assigning Tasks ties the resource row to its owning TaskTable. Every other value
            // comes from resourceItem, apart from ProjectID.
            return new ResourceTable()
            {
                Tasks = tblActivity,
                Role_Id = resourceItem.Role_Id,
                Calendar = resourceItem.Calendar,
                Calendar_Id = resourceItem.Calendar_Id,
                Cost_Unit_Of_Resource = resourceItem.Cost_Unit_Of_Resource,
                Currency = resourceItem.Currency,
                Default_Units = resourceItem.Default_Units.ToString(),
                Email_Address = resourceItem.Email_Address,
                Employee_Code = resourceItem.Employee_Code,
                Max_Units = resourceItem.Max_Units.ToString(),
                Office_Phone = resourceItem.Office_Phone,
                OverTime_Factor = resourceItem.OverTime_Factor.ToString(),
                Parent_Resource_Id = resourceItem.Parent_Resource_Id,
                Primary_Role = resourceItem.Primary_Role,
                Resource_Code = resourceItem.Resource_Code,
                Resource_ID = resourceItem.Resources_ID,
                Resource_Name = resourceItem.Resource_Name,
                Resource_Start = resourceItem.Resource_Start,
                Resource_Type = resourceItem.Resource_Type,
                Standard_Rate = resourceItem.Standard_Rate.ToString(),
                Title = resourceItem.Title,
                Unit_Of_Measure = resourceItem.Unit_Of_Measure,
                ProjectID = tblActivity.ProjGUID
            };
        }

        #endregion
        #endregion
    }
}
