/*
 * Holds one scheduled activity row as flat auto-properties with no logic, keyed by a
 * database-generated integer. Underscore-named fields come first, and Pascal-case fields follow
 * Password. Many values appear in both groups under two names. Predecessor and Successors rows
 * point back to an instance through their Activity property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    public class Activities
    {
        /// <summary>
        /// [Key] makes DBId the primary key, and Identity lets the database assign it on insert, so
        /// a new instance is saved with DBId left at 0 and the value is read back afterwards.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int DBId { get; set; }

        /// <summary>
        /// NodeId, UniqueNodeId and RefId are free strings with no length, uniqueness or required
        /// rule set here, so null is accepted.
        /// </summary>
        public string NodeId { get; set; }
        public string UniqueNodeId { get; set; }
        public string RefId { get; set; }
        public string Caption { get; set; }
        public int NodeType { get; set; }
        public int ProjectType { get; set; }
        /// <summary>
        /// These int and double fields are not nullable, so an unset value reads as 0 and a stored
        /// zero cannot be told from a missing one, unlike the DateTime? fields beside them.
        /// </summary>
        public int Wbs_Project_Id { get; set; }
        public int Proj_Id { get; set; }
        public string Project_ID { get; set; }
        public string Project_Name { get; set; }
        public DateTime? Actual_Start { get; set; }
        public DateTime? Actual_Finish { get; set; }
        public DateTime? Must_Finish_By { get; set; }
        public double At_Completion_Duration { get; set; }
        public double Remaining_Duration { get; set; }
        public double Actual_Duration { get; set; }
        public string Added_By { get; set; }
        public DateTime? Date_Added { get; set; }
        public DateTime? Data_Date { get; set; }
        /// <summary>
        /// Original_Budget and Total_Float are decimal while the durations and units are double, so
        /// arithmetic mixing them needs an explicit cast.
        /// </summary>
        public decimal Original_Budget { get; set; }
        public int Parent_WBS { get; set; }
        public DateTime? Baseline_Start_Date { get; set; }
        public DateTime? Baseline_Finish_Date { get; set; }
        public double Baseline_Duration { get; set; }
        public decimal Total_Float { get; set; }
        public double Actual_Labor_Unit { get; set; }
        public double Actual_Non_Labour_Unit { get; set; }
        public DateTime? Added_Date { get; set; }
        public string WBS_Name { get; set; }
        public string Activity_ID { get; set; }
        public string Activity_Name { get; set; }
        public string Activity_Type { get; set; }
        public string Activity_Status { get; set; }
        public DateTime? Start_Date { get; set; }
        public DateTime? Finish_date { get; set; }
        /// <summary>
        /// Original_Duration is the only nullable double in the underscore group: null means no
        /// value here, whereas the durations above fall back to 0.
        /// </summary>
        public double? Original_Duration { get; set; }
        public string Duration_Type { get; set; }
        public string Primary_Constraint_Type { get; set; }
        public DateTime? Primary_Constraint_Date { get; set; }
        public double Percent_completion { get; set; }
        public string Activity_Percent_Complete_Type { get; set; }
        public DateTime? Early_Start { get; set; }
        public DateTime? Early_Finish { get; set; }
        public DateTime? Late_Start { get; set; }
        public DateTime? Late_Finish { get; set; }
        public double Free_Float { get; set; }
        public string Float_Path { get; set; }
        public string Activity_Calendar { get; set; }
        public string Critical { get; set; }
        public double Budget_Labor_Unit { get; set; }
        public double Budget_Nonlabor_Unit { get; set; }

        public double At_Completion_Labor_Unit { get; set; }
        public double At_Completion_Nonlabor_Unit { get; set; }
        public double Remaining_Labor_Unit { get; set; }
        public double Remaining_Nonlabor_Unit { get; set; }
        /// <summary>
        /// These pair with BaselingLaborUnit and BaselingNonlaborUnit further down, which are
        /// double?, so copying from that form into these needs a fallback such as 0 when it is
        /// null.
        /// </summary>
        public double Baseling_Labor_Unit { get; set; }
        public double Baseling_Nonlabor_Unit { get; set; }
        public double Activity_Percent_Complete { get; set; }
        /// <summary>
        /// Predecessor_List and Successor_List are single strings, separate from the Predecessor
        /// and Successors rows that reference this activity, and nothing here keeps the two in
        /// step.
        /// </summary>
        public string Predecessor_List { get; set; }
        public string Successor_List { get; set; }
        public double Unit_Percent_Complete { get; set; }
        public double Physical_Percent_Complete { get; set; }
        public double Schecul_Percent_Complete { get; set; }
        public string Resource_ID { get; set; }
        public string Resource_Name { get; set; }
        public string Project_flag_node { get; set; }
        public int Task_wbs_id { get; set; }
        public int Task_id { get; set; }
        public string Resources { get; set; }
        public string Path { get; set; }
        public string SQLitePath { get; set; }
        public string Server { get; set; }
        public string Database { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// From here many values above repeat under Pascal-case names, sometimes with new types:
        /// Percent_completion is double but PercentComplete is decimal, and Total_Float is decimal
        /// but TotalFloat is double. Nothing in the class copies between a pair, so only the member
        /// a caller writes is set.
        /// </summary>
        public string ActivityCalendar { get; set; }

        public string ActivityPercentCompleteType { get; set; }

        public string ActivityResources { get; set; }

        public string ActivityStatus { get; set; }

        public double ActualDuration { get; set; }

        public DateTime? ActualFinish { get; set; }

        public double ActualLaborUnit { get; set; }

        public double ActualNonLabourUnit { get; set; }

        public DateTime? ActualStart { get; set; }

        public string AddedBy { get; set; }

        public double? AtCompletionLaborUnit { get; set; }

        public double? AtCompletionNonlaborUnit { get; set; }

        public double BaselineDuration { get; set; }

        public DateTime? BaselineFinishDate { get; set; }

        public DateTime? BaselineStartDate { get; set; }

        public double? BaselingLaborUnit { get; set; }

        public double? BaselingNonlaborUnit { get; set; }

        public double? BudgetLaborUnit { get; set; }

        public double? BudgetNonlaborUnit { get; set; }

        public double Completion { get; set; }

        public DateTime? DateAdded { get; set; }

        public string DurationType { get; set; }

        public DateTime? EarlyFinish { get; set; }

        public DateTime? EarlyStart { get; set; }

        public DateTime? Finish { get; set; }

        public string FloatPath { get; set; }

        public double? FreeFloat { get; set; }

        public DateTime? LastUpdated { get; set; }

        public DateTime? LateFinish { get; set; }

        public DateTime? LateStart { get; set; }

        public double? OriginalDuration { get; set; }

        public int ParentWBS { get; set; }

        public decimal PercentComplete { get; set; }

        public string PredecessorList { get; set; }

        public DateTime? PrimaryConstraint_Date { get; set; }

        public string PrimaryConstraint_Type { get; set; }

        public string PrimaryResourceName { get; set; }

        public string ProjectFlagNode { get; set; }

        public string ProjectID { get; set; }

        public string ProjGUID { get; set; }

        public double RemainingDuration { get; set; }

        public double? RemainingLaborUnit { get; set; }

        public double? RemainingNonlaborUnit { get; set; }

        public string ResourceID { get; set; }

        /// <summary>
        /// ScheduledFinish and ScheduledStart are non-nullable DateTime, so an unset value is
        /// DateTime.MinValue rather than null, unlike every other date in this class.
        /// </summary>
        public DateTime ScheduledFinish { get; set; }

        public DateTime ScheduledStart { get; set; }

        public DateTime? Start { get; set; }

        public string SuccessorList { get; set; }

        /// <summary>
        /// TaskId, TaskWbsId and WbsID are ints defaulting to 0, held apart from Task_id and
        /// Task_wbs_id above.
        /// </summary>
        public int TaskId { get; set; }

        public string TaskName { get; set; }

        public int TaskWbsId { get; set; }

        public double TotalFloat { get; set; }

        public string WBSCode { get; set; }

        public int WbsID { get; set; }

        public string WBSName { get; set; }
    }
}
