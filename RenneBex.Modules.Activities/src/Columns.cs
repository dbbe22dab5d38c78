/*
 * Holds fixed lookup tables that describe the columns of two activity grids: a
 * predecessor/successor list and an activity Gantt view. Each grid has a pair of dictionaries. One
 * maps a column key to a ColumnSetting that carries a display name read from ResourceStrings and a
 * declared value Type. The other maps the same keys to a second string name. Within each pair the
 * two dictionaries hold exactly the same set of keys, so a column added to one needs a partner
 * entry in the other with identical spelling. All four tables are public static fields, filled by
 * collection initializers when their class is first used, and nothing in this code changes them
 * afterwards.
 */
using RenneBex.Modules.Activities.Resources;
using System;
using System.Collections.Generic;

namespace RenneBex.Modules.Activities
{
    /// <summary>
    /// Pairs a column's display text with the .NET type its values are declared as. Both properties
    /// are plain settable values with no checks, so either stays null if an instance is built
    /// without setting it.
    /// </summary>
    public class ColumnSetting
    {
        /// <summary>
        /// Display text, taken from a ResourceStrings property at the moment the owning table is
        /// built. The string stored here is kept as it is afterwards, so later changes to what that
        /// property returns do not reach entries already in a table.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Declared value type of the column. The predecessor/successor table uses typeof(string)
        /// for every entry, while the Gantt table mixes string, DateTime, int and double, so code
        /// that converts cell values should read this per column rather than assume a type for a
        /// table.
        /// </summary>
        public Type DataType { get; set; }
    }

    /// <summary>
    /// Column definitions for the predecessor/successor grid, keyed by the same 19 strings as
    /// PredecessorSuccessorHeaderMapping.
    /// </summary>
    public class PredecessorSuccessorColumnParameters
    {
        /// <summary>
        /// Every entry here declares string as its type, even date and float columns such as
        /// EARLY_START or TOTAL_FLOAT, so a consumer reading DataType gets text for all 19 columns.
        /// Keys use the default case-sensitive comparer and must be written exactly as they appear,
        /// including EARLY_FINSIH and LATE_FINSIH. The indexer throws KeyNotFoundException for an
        /// unknown key, whereas TryGetValue returns false. Adding the same key twice makes the
        /// initializer's Add throw, which surfaces as a TypeInitializationException on first use of
        /// the class.
        /// </summary>
        public static Dictionary<string, ColumnSetting> columnSettingLookup = new Dictionary<string, ColumnSetting>
        {
            {"PROJECT_ID", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Project_ID, DataType = typeof(string)}},
            {"ACTIVITY_ID", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Activity_ID, DataType = typeof(string)}},
            {"ACTIVITY_NAME", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Activity_Name, DataType = typeof(string)}},
            {"RELATIONS", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Relations, DataType = typeof(string)}},
            {"LAG", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Lag, DataType = typeof(string)}},
            {"ACTIVITY_STATUS", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Activity_Status, DataType = typeof(string)}},
            {"CRITICAL", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Critical, DataType = typeof(string)}},
            {"DRIVING", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Driving, DataType = typeof(string)}},
            {"EARLY_START", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Early_Start, DataType = typeof(string)}},
            {"EARLY_FINSIH", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Early_Finish, DataType = typeof(string)}},
            {"FINISH", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Finish, DataType = typeof(string)}},
            {"FREE_FLOAT", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Free_Float, DataType = typeof(string)}},
            {"LATE_START", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Late_Start, DataType = typeof(string)}},
            {"LATE_FINSIH", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Late_Finish, DataType = typeof(string)}},
            {"RESOURCE_NAME", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Resource_Name, DataType = typeof(string)}},
            {"REMAINING_DURATION", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Remain_Duration, DataType = typeof(string)}},
            {"TOTAL_FLOAT", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Total_Float, DataType = typeof(string)}},
            {"START", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Start, DataType = typeof(string)}},
            {"WBS_NAME", new ColumnSetting{Name = ResourceStrings.Succ_Pred_Wbs_Name, DataType = typeof(string)}}
        };
    }

    /// <summary>
    /// Second name for each predecessor/successor column, covering exactly the same keys as
    /// PredecessorSuccessorColumnParameters, though listed in a different order.
    /// </summary>
    public class PredecessorSuccessorHeaderMapping
    {
        /// <summary>
        /// Each value is its key with every underscore-separated word capitalised only at its first
        /// letter, while WBS and ID stay upper case. For example, PROJECT_ID gives Project_ID,
        /// WBS_NAME gives WBS_Name and REMAINING_DURATION gives Remaining_Duration. The values are
        /// written out rather than computed, so EARLY_FINSIH maps to Early_Finish and LATE_FINSIH
        /// to Late_Finish. A lookup that passes Early_Finish as a key therefore fails. All 19
        /// values differ from one another, so the table can be inverted without two keys landing on
        /// one value.
        /// </summary>
        public static Dictionary<string, string> columnHeaderLookup = new Dictionary<string, string>
        {
             {"PROJECT_ID", "Project_ID"},
             {"WBS_NAME", "WBS_Name"},
             {"ACTIVITY_ID", "Activity_ID"},
             {"ACTIVITY_NAME", "Activity_Name"},
             {"ACTIVITY_STATUS", "Activity_Status"},
             {"RELATIONS", "Relations"},
             {"LAG", "Lag"},
             {"RESOURCE_NAME", "Resource_Name"},
             {"CRITICAL", "Critical"},
             {"DRIVING", "Driving"},
             {"TOTAL_FLOAT", "Total_Float"},
             {"FREE_FLOAT", "Free_Float"},
             {"REMAINING_DURATION", "Remaining_Duration"},
             {"START", "Start"},
             {"FINISH", "Finish"},
             {"EARLY_START", "Early_Start"},
             {"EARLY_FINSIH", "Early_Finish"},
             {"LATE_START", "Late_Start"},
             {"LATE_FINSIH", "Late_Finish"},
        };
    }

    /// <summary>
    /// Column definitions for the activity Gantt grid: 70 keys in all, 50 named columns plus ten
    /// UDF code and ten UDF type columns. Each is paired with an entry in
    /// ActivityGanttHeaderMapping.
    /// </summary>
    public class ActivityGanttColumnParameters
    {
        /// <summary>
        /// Unlike the predecessor/successor table, types here follow the data. Dates such as START,
        /// ACTUAL_FINISH, PRIMARY_CONSTRAINT_DATE and ADDED_DATE are DateTime. Durations, floats,
        /// labour and non-labour unit quantities and COMPLETION are double. WBS_ID is int, and
        /// names, codes, statuses and lists are string. BASELINE START and BASELINE FINISH contain
        /// a space rather than an underscore and are typed string, so a caller expecting every date
        /// column as DateTime gets text for these two. Location and ProjectName are mixed case, and
        /// the comparer is case-sensitive, so LOCATION would not match. The UDF keys run 01 to 09
        /// and then 010, not 10.
        /// </summary>
        public static Dictionary<string, ColumnSetting> columnSettingLookup = new Dictionary<string, ColumnSetting>
        {
            {"ACTIVITY_ID", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Activity_ID_Text, DataType = typeof(string)}},
            {"ACTIVITY_NAME", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Activity_Name_Text, DataType = typeof(string)}},
            {"ACTIVITY_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Activity_Type_Text, DataType = typeof(string)}},
            {"ACTIVITY_STATUS", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Activity_Status_Text, DataType = typeof(string)}},
            {"START", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Start_Text, DataType = typeof(DateTime)}},
            {"FINISH", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Finish_Text, DataType = typeof(DateTime)}},
            {"WBS_ID", new ColumnSetting{Name = ResourceStrings.ActivityGantt_WBS_Id_Text, DataType = typeof(int)}},
            {"WBS_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_WBS_Code_Text, DataType = typeof(string)}},
            {"WBS_NAME", new ColumnSetting{Name = ResourceStrings.ActivityGantt_WBS_Name_Text, DataType = typeof(string)}},
            {"ORIGINAL_DURARTION", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Original_Duration_Text, DataType = typeof(double)}},
            {"DURATION_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Duration_Type_Text, DataType = typeof(string)}},
            {"PRIMARY_CONSTRAINT_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Primary_Constraint_Type_Text, DataType = typeof(string)}},
            {"PRIMARY_CONSTRAINT_DATE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Primary_Constraint_Date_Text, DataType = typeof(DateTime)}},
            {"ACTUAL_START", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Actual_Start_Text, DataType = typeof(DateTime)}},
            {"ACTUAL_FINISH", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Actual_Finish_Text, DataType = typeof(DateTime)}},
            {"ACTUAL_DURATION", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Actual_Duration_Text, DataType = typeof(double)}},
            {"BASELINE_LABOUR_UNIT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Baseling_Labour_Unit_Text, DataType = typeof(double)}},
            {"BASELINE_NON_LABOUR_UNIT", new ColumnSetting{Name =  ResourceStrings.ActivityGantt_Baseling_Nonlabour_Unit_Text, DataType = typeof(double)}},
            {"BASELINE_DURATION", new ColumnSetting{Name = ResourceStrings.ActivityGantt_BaseLineDuration_Text, DataType = typeof(double)}},
            {"BASELINE START", new ColumnSetting{Name = ResourceStrings.ActivityGantt_BaseLineStart_Text, DataType = typeof(string)}},
            {"BASELINE FINISH", new ColumnSetting{Name = ResourceStrings.ActivityGantt_BaseLineFinish_Text, DataType = typeof(string)}},
            {"EARLY_START", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Early_Start_Text, DataType = typeof(DateTime)}},
            {"EARLY_FINSIH", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Early_Finish_Text, DataType = typeof(DateTime)}},
            {"LATE_START", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Late_Start_Text, DataType = typeof(DateTime)}},
            {"LATE_FINSIH", new ColumnSetting{Name =ResourceStrings.ActivityGantt_Late_Finish_Text, DataType = typeof(DateTime)}},
            {"FREE_FLOAT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Free_Float_Text, DataType = typeof(double)}},
            {"TOTAL_FLOAT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Total_Float_Text, DataType = typeof(double)}},
            {"FLOAT_PATH", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Float_Path_Text, DataType = typeof(string)}},
            {"ADDED_BY", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Added_by_Text, DataType = typeof(string)}},
            {"ADDED_DATE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Added_Date_Text, DataType = typeof(DateTime)}},
            {"ACTIVITY_CALENDER", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Activity_Calendar_Text, DataType = typeof(string)}},
            {"CRITICAL", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Critical_Text, DataType = typeof(string)}},
            {"RESOURCES", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Resources_Text, DataType = typeof(string)}},
            {"BUDGET_LABOUR_UNIT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Budget_Labour_Unit_Text, DataType = typeof(double)}},
            {"BUDGET_NON_LABOUR_UNIT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Budget_Nonlabour_Unit_Text, DataType = typeof(double)}},
            {"ACTUAL_LABOUR_UNIT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Actual_Labour_Unit_Text, DataType = typeof(double)}},
            {"ACTUAL_NON_LABOUR_UNIT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Actual_Nonlabour_Unit_Text, DataType = typeof(double)}},
            {"AT_COMPLETION_LABOUR_UNIT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_At_Completion_Labour_Unit_Text, DataType = typeof(double)}},
            {"AT_COMPLETION_NON_LABOUR_UNIT", new ColumnSetting{Name =  ResourceStrings.ActivityGantt_At_Completion_Nonlabour_Unit_Text, DataType = typeof(double)}},
            {"REMAINING_LABOUR_UNIT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Remaining_Labour_Unit_Text, DataType = typeof(double)}},
            {"REMAINING_NON_LABOUR_UNIT", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Remaining_Nonlabour_Unit_Text, DataType = typeof(double)}},
            {"RESOURCE_ID", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Resource_ID_Text, DataType = typeof(string)}},
            {"RESOURCE_NAME", new ColumnSetting{Name =ResourceStrings.ActivityGantt_Resource_Name_Text, DataType = typeof(string)}},
            {"REMAINING_DURATION", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Remaining_Duration_Text, DataType = typeof(double)}},
            {"COMPLETION", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Completion_Text, DataType = typeof(double)}},
            {"ACTIVITY_PERCENT_COMPLETE_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Activity_Percent_Complete_Type_Text, DataType = typeof(string)}},
            {"PREDECESSOR_LIST", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Predecessors_Text, DataType = typeof(string)}},
            {"SUCCESSOR_LIST", new ColumnSetting{Name = ResourceStrings.ActivityGantt_Successors_Text, DataType = typeof(string)}},
            {"Location", new ColumnSetting{Name = ResourceStrings.ActivityGantt_ProjectShortName_Text, DataType = typeof(string)}},
            {"ProjectName", new ColumnSetting{Name = ResourceStrings.ActivityGantt_ProjectName_Text, DataType = typeof(string)}},
            {"UDF01_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF01_CODE_Text, DataType = typeof(string)}},
            {"UDF02_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF02_CODE_Text, DataType = typeof(string)}},
            {"UDF03_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF03_CODE_Text, DataType = typeof(string)}},
            {"UDF04_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF04_CODE_Text, DataType = typeof(string)}},
            {"UDF05_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF05_CODE_Text, DataType = typeof(string)}},
            {"UDF06_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF06_CODE_Text, DataType = typeof(string)}},
            {"UDF07_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF07_CODE_Text, DataType = typeof(string)}},
            {"UDF08_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF08_CODE_Text, DataType = typeof(string)}},
            {"UDF09_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF09_CODE_Text, DataType = typeof(string)}},
            {"UDF010_CODE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF010_CODE_Text, DataType = typeof(string)}},
            {"UDF01_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF01_TYPE_Text, DataType = typeof(string)}},
            {"UDF02_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF02_TYPE_Text, DataType = typeof(string)}},
            {"UDF03_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF03_TYPE_Text, DataType = typeof(string)}},
            {"UDF04_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF04_TYPE_Text, DataType = typeof(string)}},
            {"UDF05_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF05_TYPE_Text, DataType = typeof(string)}},
            {"UDF06_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF06_TYPE_Text, DataType = typeof(string)}},
            {"UDF07_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF07_TYPE_Text, DataType = typeof(string)}},
            {"UDF08_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF08_TYPE_Text, DataType = typeof(string)}},
            {"UDF09_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF09_TYPE_Text, DataType = typeof(string)}},
            {"UDF010_TYPE", new ColumnSetting{Name = ResourceStrings.ActivityGantt_UDF010_TYPE_Text, DataType = typeof(string)}}
        };
    }



    /// <summary>
    /// Second name for each Gantt column, over exactly the same 70 keys as
    /// ActivityGanttColumnParameters, though listed in a different order, with the baseline and
    /// project entries grouped near the end.
    /// </summary>
    public class ActivityGanttHeaderMapping
    {
        /// <summary>
        /// Most values are a distinct name rather than a reformatted key, so the value cannot be
        /// worked out from the key and must be looked up here. For example, ACTIVITY_ID gives
        /// ProjectID, ACTIVITY_NAME gives TaskName, START gives ActivityStartDate and ADDED_DATE
        /// gives DateAdded. Location, ProjectName and all twenty UDF keys map to themselves. Every
        /// value in this table is distinct, so reversing the mapping produces no collisions. A new
        /// Gantt column needs an entry both here and in ActivityGanttColumnParameters to keep the
        /// two key sets equal.
        /// </summary>
        public static Dictionary<string, string> columnHeaderLookup = new Dictionary<string, string>
        {
                {"ACTIVITY_ID", "ProjectID"},
                {"ACTIVITY_NAME", "TaskName"},
                {"ACTIVITY_TYPE", "ProjectType"},
                {"ACTIVITY_STATUS", "ActivityStatus"},
                {"START", "ActivityStartDate"},
                {"FINISH", "ActivityFinishDate"},
                {"WBS_ID", "WbsID"},
                {"WBS_CODE", "WBSCode"},
                {"WBS_NAME", "WBSName"},
                {"ORIGINAL_DURARTION", "OriginalDuration"},
                {"DURATION_TYPE", "DurationType"},
                {"PRIMARY_CONSTRAINT_TYPE", "PrimaryConstraint_Type"},
                {"PRIMARY_CONSTRAINT_DATE", "PrimaryConstraint_Date"},
                {"ACTUAL_START", "ActualStartModified"},
                {"ACTUAL_FINISH", "ActualFinishModified"},
                {"ACTUAL_DURATION", "ProjActualDuration"},
                {"EARLY_START", "EarlyStartDate"},
                {"EARLY_FINSIH", "EarlyFinishDate"},
                {"LATE_START", "LateStartDate"},
                {"LATE_FINSIH","LateFinishDate"},
                {"FREE_FLOAT", "FreeFloat"},
                {"TOTAL_FLOAT", "TotalFloat"},
                {"FLOAT_PATH", "FloatPath"},
                {"ADDED_BY", "AddedBy"},
                {"ADDED_DATE", "DateAdded"},
                {"ACTIVITY_CALENDER", "ActivityCalendar"},
                {"CRITICAL", "Critical"},
                {"RESOURCES", "ActivityResources"},
                {"BUDGET_LABOUR_UNIT", "BudgetLaborUnit"},
                {"BUDGET_NON_LABOUR_UNIT", "BudgetNonlaborUnit"},
                {"ACTUAL_LABOUR_UNIT", "ActualLaborUnit"},
                {"ACTUAL_NON_LABOUR_UNIT", "ActualNonLabourUnit"},
                {"AT_COMPLETION_LABOUR_UNIT", "AtCompletionLaborUnit"},
                {"AT_COMPLETION_NON_LABOUR_UNIT", "AtCompletionNonlaborUnit"},
                {"REMAINING_LABOUR_UNIT", "RemainingLaborUnit"},
                {"REMAINING_NON_LABOUR_UNIT", "RemainingNonlaborUnit"},
                {"BASELINE_LABOUR_UNIT", "BaselingLaborUnit"},
                {"BASELINE_NON_LABOUR_UNIT", "BaselingNonlaborUnit"},
                {"RESOURCE_ID", "ResourceID"},
                {"RESOURCE_NAME", "PrimaryResourceName"},
                {"REMAINING_DURATION", "ProjRemainingDuration"},
                {"COMPLETION", "PercentComplete"},
                {"ACTIVITY_PERCENT_COMPLETE_TYPE", "ActivityPercentCompleteType"},
                {"PREDECESSOR_LIST", "PredecessorList"},
                {"SUCCESSOR_LIST", "SuccessorList"},
                {"BASELINE START", "BaselineStartDate"},
                {"BASELINE FINISH", "BaselineFinishDate"},

                {"BASELINE_DURATION", "BaselineDuration"},
                {"Location", "Location"},
                {"ProjectName","ProjectName"},

                {"UDF01_TYPE", "UDF01_TYPE"},
                {"UDF02_TYPE", "UDF02_TYPE"},
                {"UDF03_TYPE", "UDF03_TYPE"},
                {"UDF04_TYPE", "UDF04_TYPE"},
                {"UDF05_TYPE", "UDF05_TYPE"},
                {"UDF06_TYPE", "UDF06_TYPE"},
                {"UDF07_TYPE", "UDF07_TYPE"},
                {"UDF08_TYPE", "UDF08_TYPE"},
                {"UDF09_TYPE", "UDF09_TYPE"},
                {"UDF010_TYPE", "UDF010_TYPE"},

                {"UDF01_CODE", "UDF01_CODE"},
                {"UDF02_CODE", "UDF02_CODE"},
                {"UDF03_CODE", "UDF03_CODE"},
                {"UDF04_CODE", "UDF04_CODE"},
                {"UDF05_CODE", "UDF05_CODE"},
                {"UDF06_CODE", "UDF06_CODE"},
                {"UDF07_CODE", "UDF07_CODE"},
                {"UDF08_CODE", "UDF08_CODE"},
                {"UDF09_CODE", "UDF09_CODE"},
                {"UDF010_CODE", "UDF010_CODE"}
        };
    }
}
