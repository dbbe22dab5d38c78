/*
 * Shared enums and string constants for the projects layer: flag and status codes; activity,
 * duration, constraint and relation kinds; project source formats; tree node kinds; and two tables
 * of text keys, one for Gantt columns and one for spreadsheet import headers. Enums without
 * explicit values number their members from 0 in declaration order. So the first member is each
 * enum's default, and reordering members changes any stored or cast number. The string classes
 * hold only const fields, whose values are compiled into the code that reads them.
 */
namespace RenneBex.Business.Projects

{
    /// <summary>
    /// Y is 0 and N is 1, so an unassigned FlagValue reads as Y, not N.
    /// </summary>
    public enum FlagValue

    {

        Y,



        N,

    }



    /// <summary>
    /// Member names become text through ToString, so renaming TT_Task or a sibling changes that
    /// text; TT_Task is 0 and the default.
    /// </summary>
    public enum ActivityType

    {

        TT_Task,

        TT_Mile,

        TT_FinMile,

        TT_Rsrc,

        TT_WBS,

    }



    /// <summary>
    /// DT_FixedDrtn is 0 and the default; DT_FixedRate is 1.
    /// </summary>
    public enum DurationType

    {

        DT_FixedDrtn,



        DT_FixedRate,

    }



    /// <summary>
    /// Numbered 0 to 3 in listed order, which differs from AsposePrimaryConstraintType, so a plain
    /// cast maps CS_ALAP (2) to MustFinishOn and CS_MSOB (0) to AsSoonAsPossible; converting needs
    /// a member-by-member match.
    /// </summary>
    public enum PrimaryConstraintType

    {

        CS_MSOB,



        CS_MSOA,



        CS_ALAP,



        CS_ASAP,

    }



    public enum RelationType

    {

        FS,

        SS,

        FF,

        SF,

    }



    /// <summary>
    /// None is 0, so a default ProjectTypes value means no source type is set.
    /// </summary>
    public enum ProjectTypes

    {

        None,

        MPP,

        P6_MSSQL,

        P6_SQLite,

        DB_Project,

        XER,

        Excel,

    }



    public enum TaskTypes

    {

        ProjectTask,

        ExtendedProjectTask,

    }



    /// <summary>
    /// Text keys for Gantt columns, whose values mostly equal their constant names. Code comparing
    /// against them should use the constants, since several spellings below are easy to retype
    /// differently.
    /// </summary>
    public static class ActivityGanttColumnSetting

    {

        public const string ACTIVITY_ID = "ACTIVITY_ID";



        public const string ACTIVITY_NAME = "ACTIVITY_NAME";



        public const string ACTIVITY_TYPE = "ACTIVITY_TYPE";



        public const string ACTIVITY_STATUS = "ACTIVITY_STATUS";



        public const string START = "START";



        public const string FINISH = "FINISH";



        public const string WBS_ID = "WBS_ID";



        public const string WBS_CODE = "WBS_CODE";



        public const string WBS_NAME = "WBS_NAME";



        /// <summary>
        /// Value is spelled DURARTION, matching the constant name, so a key typed as DURATION will
        /// not match.
        /// </summary>
        public const string ORIGINAL_DURARTION = "ORIGINAL_DURARTION";



        public const string DURATION_TYPE = "DURATION_TYPE";



        public const string PRIMARY_CONSTRAINT_TYPE = "PRIMARY_CONSTRAINT_TYPE";



        public const string PRIMARY_CONSTRAINT_DATE = "PRIMARY_CONSTRAINT_DATE";



        public const string ACTUAL_START = "ACTUAL_START";



        public const string ACTUAL_FINISH = "ACTUAL_FINISH";



        public const string ACTUAL_DURATION = "ACTUAL_DURATION";



        public const string EARLY_START = "EARLY_START";



        /// <summary>
        /// FINSIH is the spelling in both name and value, as in LATE_FINSIH; text lookups must use
        /// it.
        /// </summary>
        public const string EARLY_FINSIH = "EARLY_FINSIH";



        public const string LATE_START = "LATE_START";



        public const string LATE_FINSIH = "LATE_FINSIH";



        public const string FREE_FLOAT = "FREE_FLOAT";



        public const string TOTAL_FLOAT = "TOTAL_FLOAT";



        public const string FLOAT_PATH = "FLOAT_PATH";



        public const string ADDED_BY = "ADDED_BY";



        public const string ADDED_DATE = "ADDED_DATE";



        public const string ACTIVITY_CALENDER = "ACTIVITY_CALENDER";



        public const string CRITICAL = "CRITICAL";



        public const string RESOURCES = "RESOURCES";

        public const string BUDGET_LABOUR_UNIT = "BUDGET_LABOUR_UNIT";



        public const string BUDGET_NON_LABOUR_UNIT = "BUDGET_NON_LABOUR_UNIT";



        public const string ACTUAL_LABOUR_UNIT = "ACTUAL_LABOUR_UNIT";



        public const string ACTUAL_NON_LABOUR_UNIT = "ACTUAL_NON_LABOUR_UNIT";



        public const string AT_COMPLETION_LABOUR_UNIT = "AT_COMPLETION_LABOUR_UNIT";



        public const string AT_COMPLETION_NON_LABOUR_UNIT = "AT_COMPLETION_NON_LABOUR_UNIT";



        public const string REMAINING_LABOUR_UNIT = "REMAINING_LABOUR_UNIT";



        public const string REMAINING_NON_LABOUR_UNIT = "REMAINING_NON_LABOUR_UNIT";



        public const string BASELINE_LABOUR_UNIT = "BASELINE_LABOUR_UNIT";



        public const string BASELINE_NON_LABOUR_UNIT = "BASELINE_NON_LABOUR_UNIT";



        public const string RESOURCE_ID = "RESOURCE_ID";



        public const string RESOURCE_NAME = "RESOURCE_NAME";



        public const string REMAINING_DURATION = "REMAINING_DURATION";



        public const string COMPLETION = "COMPLETION";



        public const string ACTIVITY_PERCENT_COMPLETE_TYPE = "ACTIVITY_PERCENT_COMPLETE_TYPE";



        public const string PREDECESSOR_LIST = "PREDECESSOR_LIST";



        public const string SUCCESSOR_LIST = "SUCCESSOR_LIST";



        /// <summary>
        /// This value has a space instead of an underscore, "BASELINE START", as does BASELINE
        /// FINISH below, while BASE_LINE_DURATION keeps the underscore.
        /// </summary>
        public const string BASE_LINE_START = "BASELINE START";



        public const string BASE_LINE_FINISH = "BASELINE FINISH";



        public const string BASE_LINE_DURATION = "BASELINE_DURATION";

        

        /// <summary>
        /// Value is Location, not the constant's name, so this column key matches the text
        /// Location.
        /// </summary>
        public const string PROJECT_SHORT_NAME = "Location";



        /// <summary>
        /// Value is ProjectName with no underscore, unlike the other keys.
        /// </summary>
        public const string PROJECT_NAME = "ProjectName";



        /// <summary>
        /// The tenth key is spelled UDF010_TYPE with three digits, while ImportExcelColumnHeader
        /// uses UDF10, so a key built from an index differs between the two sets at 10.
        /// </summary>
        public const string UDF_01_TYPE = "UDF01_TYPE";

        public const string UDF_02_TYPE = "UDF02_TYPE";

        public const string UDF_03_TYPE = "UDF03_TYPE";

        public const string UDF_04_TYPE = "UDF04_TYPE";

        public const string UDF_05_TYPE = "UDF05_TYPE";

        public const string UDF_06_TYPE = "UDF06_TYPE";

        public const string UDF_07_TYPE = "UDF07_TYPE";

        public const string UDF_08_TYPE = "UDF08_TYPE";

        public const string UDF_09_TYPE = "UDF09_TYPE";

        public const string UDF_010_TYPE = "UDF010_TYPE";



        public const string UDF_01_CODE = "UDF01_CODE";

        public const string UDF_02_CODE = "UDF02_CODE";

        public const string UDF_03_CODE = "UDF03_CODE";

        public const string UDF_04_CODE = "UDF04_CODE";

        public const string UDF_05_CODE = "UDF05_CODE";

        public const string UDF_06_CODE = "UDF06_CODE";

        public const string UDF_07_CODE = "UDF07_CODE";

        public const string UDF_08_CODE = "UDF08_CODE";

        public const string UDF_09_CODE = "UDF09_CODE";

        public const string UDF_010_CODE = "UDF010_CODE";

    }





    /// <summary>
    /// Header texts for spreadsheet import, written with spaces and capitals rather than the
    /// underscore keys above.
    /// </summary>
    public static class ImportExcelColumnHeader

    {

        public const string ACTIVITY_ID = "Activity ID";



        public const string ACTIVITY_NAME = "Activity Name";



        public const string START = "Start";



        public const string FINISH = "Finish";



        public const string PARENT_ID = "Parent ID";

        

        public const string PREDECESSOR = "Predecessor";



        public const string RESOURCES = "Resource Name";



        public const string BUDGET_LABOUR_UNIT = "Budget Labour Unit";

        public const string ACTUAL_LABOUR_UNIT = "Actual Labour Unit";

        public const string REMAINING_LABOUR_UNIT = "Remaining Labour Unit";



        /// <summary>
        /// Nonlabour is one word in these headers, while the matching Gantt keys split it as
        /// NON_LABOUR.
        /// </summary>
        public const string BUDGET_NON_LABOUR_UNIT = "Budget Nonlabour Unit";

        public const string ACTUAL_NON_LABOUR_UNIT = "Actual Nonlabour Unit";

        public const string REMAINING_NON_LABOUR_UNIT = "Remaining Nonlabour Unit";



        public const string ORIGINAL_DURARTION = "Original Duration";

        public const string ACTUAL_START = "Actual Start";

        public const string ACTUAL_FINISH = "Actual Finish";



        public const string LATE_START = "Late Start";

        public const string LATE_FINISH = "Late Finish";



        public const string BASE_LINE_START = "Baseline Start";

        public const string BASE_LINE_FINISH = "Baseline Finish";



        public const string PROJECT_NAME = "Project Name";



        public const string PHYSICAL_PERCENT_COMPLETE = "Physical % Complete";



        public const string BASELINE_LABOUR_UNIT = "Baseline Labour Unit";

        public const string BASELINE_NON_LABOUR_UNIT = "Baseline Nonlabour Unit";



        public const string UDF_01 = "UDF01";

        public const string UDF_02 = "UDF02";

        public const string UDF_03 = "UDF03";

        public const string UDF_04 = "UDF04";

        public const string UDF_05 = "UDF05";

        public const string UDF_06 = "UDF06";

        public const string UDF_07 = "UDF07";

        public const string UDF_08 = "UDF08";

        public const string UDF_09 = "UDF09";

        public const string UDF_10 = "UDF10";
    }



    /// <summary>
    /// Explicit numbers let an int be cast straight to a member: 1 becomes FixedDuration and 2
    /// FixedWork. DurationType has no FixedUnits counterpart.
    /// </summary>
    public enum AsposeDurationType

    {

        FixedUnits = 0,



        FixedDuration = 1,



        FixedWork = 2

    }



    public enum AsposePrimaryConstraintType

    {

        AsSoonAsPossible = 0,



        AsLateAsPossible = 1,



        MustFinishOn = 2,



        MustStartOn = 3,



        FinishNoEarlierThan = 4,



        FinishNoLaterThan = 5,



        StartNoEarlierThan = 6,



        StartNoLaterThan = 7

    }



    /// <summary>
    /// Current is 0, so a default StatusTypes reads as Current.
    /// </summary>
    public enum StatusTypes

    {

        Current = 0,



        Missing = 1,



        OutDated = 2,



        ConnectionBroken = 3

    }



    /// <summary>
    /// A struct, so assigning or passing it copies all four field references. Every field is null
    /// until set, as in default(SqlServer).
    /// </summary>
    public struct SqlServer

    {

        public string Server;

        public string Database;

        public string Username;

        public string Password;

    }



    public enum ConnectionType

    {

        Sqlite = 0,

        Sqlserver = 1,

    }

    

    /// <summary>
    /// No member has an explicit number, so each value is its position from 0, and inserting a
    /// member shifts every later value.
    /// </summary>
    public enum NodeTypes

    {

        Projects,

        Files,

        Open,

        Folder,

        File,

        Files_Folder,

        Files_File,

        Open_Folder,

        Open_File,

        Files_SQLite_Folder,

        Files_SQLite_File,

        Open_SQLite_Folder,

        Open_SQLite_File,

        File_SQLite,

        Folder_SQLite,

        Files_MSSQL_Folder,

        Files_MSSQL_File,

        Open_MSSQL_Folder,

        Open_MSSQL_File,

        File_MSSQL,

        Folder_MSSQL

    }

    

    /// <summary>
    /// TK_Active is 0, so an unset status reads as active rather than not started.
    /// </summary>
    public enum ActivityStatus

    {

        TK_Active,



        TK_NotStart,



        TK_Complete,

    }



    public enum ActivityPercentType

    {

        CP_Units,



        CP_Phys,



        CP_Drtn,

    }



    /// <summary>
    /// Shares numbers 0 to 2 with PredecessorSuccessorTypes, so a cast maps Predecessor and
    /// Successor by number and Resource to Resources; Udf (3) has no counterpart there.
    /// </summary>
    public enum PredSucTypes

    {

        Predecessor,

        Successor,

        Resource,

        Udf,

        

    }



    public enum PredecessorSuccessorTypes

    {

        Predecessor,

        Successor,

        Resources

    }



    public enum DragDropType

    {

        Draggable,

        DropTarget

    }

}
