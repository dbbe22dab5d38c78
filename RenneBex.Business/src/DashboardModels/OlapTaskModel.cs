/*
 * Flattens one activity into named schedule, duration, unit, float and resource values, plus ten
 * user-defined activity-type slots and ten activity-code slots. It carries no key, no database
 * attributes and no logic, so callers fill and read it as a plain object.
 */
using System;

namespace RenneBex.Business.DashboardModels
{
    public class OlapTaskModel
    {

        public string ActivityCalendar { get; set; }

        public string ActivityPercentCompleteType { get; set; }

        public string ActivityID { get; set; }

        public string ActivityName { get; set; }

        public string ActivityStatus { get; set; }

        public string ActivityType { get; set; }

        /// <summary>
        /// ActualDuration and RemainingDuration are decimal while OriginalDuration and
        /// BaselineDuration are double, so the first two need a cast when taken from Activities,
        /// where all four are double or double?.
        /// </summary>
        public decimal ActualDuration { get; set; }

        public DateTime? ActualFinish { get; set; }

        /// <summary>
        /// Unit fields here are non-nullable double, whereas Activities keeps
        /// AtCompletionLaborUnit, BudgetLaborUnit and similar as double?, so a null there must
        /// become a number such as 0 before it is stored here.
        /// </summary>
        public double ActualLabourUnit { get; set; }

        public double ActualNonLabourUnit { get; set; }

        public DateTime? ActualStart { get; set; }

        public string AddedBy { get; set; }

        public string Critical { get; set; }

        public double AtCompletionLabourUnit { get; set; }

        public double AtCompletionNonlabourUnit { get; set; }

        public double BaselineDuration { get; set; }

        public DateTime? BaselineFinish { get; set; }

        public DateTime? BaselineStart { get; set; }

        public double BaselineLabourUnit { get; set; }

        public double BaselineNonlabourUnit { get; set; }

        public double BudgetLabourUnit { get; set; }

        public double BudgetNonlabourUnit { get; set; }

        public DateTime? AddedDate { get; set; }

        public string DurationType { get; set; }

        public DateTime? EarlyFinish { get; set; }

        public DateTime? EarlyStart { get; set; }

        /// <summary>
        /// Every date in this class is DateTime?, so a missing schedule date stays null instead of
        /// becoming DateTime.MinValue.
        /// </summary>
        public DateTime? Finish { get; set; }

        public string FloatPath { get; set; }

        /// <summary>
        /// FreeFloat and TotalFloat are double, while Activities holds Total_Float as decimal, so
        /// that value must be converted.
        /// </summary>
        public double FreeFloat { get; set; }

        public DateTime? LastUpdated { get; set; }

        public DateTime? LateFinish { get; set; }

        public DateTime? LateStart { get; set; }

        public double OriginalDuration { get; set; }

        public string ProjectID { get; set; }

        public string ProjectName { get; set; }

        public int ParentWBS { get; set; }

        /// <summary>
        /// PhysicalPercentComplete is decimal, while Physical_Percent_Complete in Activities is
        /// double.
        /// </summary>
        public decimal PhysicalPercentComplete { get; set; }

        /// <summary>
        /// PredecessorsList and SuccessorsList hold the relation lists as single strings, not as
        /// linked rows.
        /// </summary>
        public string PredecessorsList { get; set; }

        public DateTime? PrimaryConstraintDate { get; set; }

        public string PrimaryConstraintType { get; set; }

        public string Resources { get; set; }

        public string ResourceName { get; set; }

        public decimal RemainingDuration { get; set; }

        public double RemainingLabourUnit { get; set; }

        public double RemainingNonlabourUnit { get; set; }

        public string ResourceID { get; set; }

        public DateTime? Start { get; set; }

        public string SuccessorsList { get; set; }

        public double TotalFloat { get; set; }

        public string WBSCode { get; set; }

        public int WBSID { get; set; }

        public string WBSName { get; set; }
        #region User Defined Columns
        /// <summary>
        /// Slots are numbered 01 to 09 and then 010, giving ten of each kind. The tenth is UDF010,
        /// not UDF10, so code that builds these names from a number must use that form.
        /// </summary>
        public string UDF01ActivityType { get; set; }
        public string UDF02ActivityType { get; set; }
        public string UDF03ActivityType { get; set; }
        public string UDF04ActivityType { get; set; }
        public string UDF05ActivityType { get; set; }
        public string UDF06ActivityType { get; set; }
        public string UDF07ActivityType { get; set; }
        public string UDF08ActivityType { get; set; }
        public string UDF09ActivityType { get; set; }
        public string UDF010ActivityType { get; set; }
        public string UDF01ActivityCode { get; set; }
        public string UDF02ActivityCode { get; set; }
        public string UDF03ActivityCode { get; set; }
        public string UDF04ActivityCode { get; set; }
        public string UDF05ActivityCode { get; set; }
        public string UDF06ActivityCode { get; set; }
        public string UDF07ActivityCode { get; set; }
        public string UDF08ActivityCode { get; set; }
        public string UDF09ActivityCode { get; set; }
        public string UDF010ActivityCode { get; set; }

        #endregion

    }
}
