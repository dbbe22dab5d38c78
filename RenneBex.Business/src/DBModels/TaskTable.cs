/*
 * Describes one scheduled activity as a flat row, read through the DataAnnotations attributes that
 * Entity Framework uses. It holds calendar and status fields, actual, baseline, early, late and
 * scheduled dates, labour and non-labour units, WBS placement, owning project details, and ten
 * numbered user-defined type and code pairs. Dates are nullable DateTime values, while durations,
 * floats, units and percentages are text. SuccessorTable rows refer back to it through their Tasks
 * navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    public class TaskTable
    {
        /// <summary>
        /// ID is the database's own identity key, generated on insert, and is separate from TaskId,
        /// which the caller must set itself.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public int ID { get; set; }
        public string ProjectFileType { get; set; }
        public string ActivityCalendar { get; set; }
        public string ActivityPercentCompleteType { get; set; }
        public string ActivityResources { get; set; }
        public string ActivityStatus { get; set; }
        /// <summary>
        /// Durations and unit quantities are strings, so any arithmetic on them must parse the text
        /// first and deal with empty or null values.
        /// </summary>
        public string ActualDuration { get; set; }
        public DateTime? ActualFinish { get; set; }
        public string ActualLaborUnit { get; set; }
        public string ActualNonLabourUnit { get; set; }
        public DateTime? ActualStart { get; set; }
        public string AddedBy { get; set; }
        public string Critical { get; set; }
        public string AtCompletionLaborUnit { get; set; }
        public string AtCompletionNonlaborUnit { get; set; }
        public string BaselineDuration { get; set; }
        public DateTime? BaselineFinishDate { get; set; }
        public DateTime? BaselineStartDate { get; set; }
        public string BaselingLaborUnit { get; set; }
        public string BaselingNonlaborUnit { get; set; }
        public string BudgetLaborUnit { get; set; }
        public string BudgetNonlaborUnit { get; set; }
        public string Completion { get; set; }
        public DateTime? DateAdded { get; set; }
        public string DurationType { get; set; }
        public DateTime? EarlyFinish { get; set; }
        public DateTime? EarlyStart { get; set; }
        public DateTime? Finish { get; set; }
        public string FloatPath { get; set; }
        public string FreeFloat { get; set; }
        public DateTime? LastUpdated { get; set; }
        public DateTime? LateFinish { get; set; }
        public DateTime? LateStart { get; set; }
        public string OriginalDuration { get; set; }
        /// <summary>
        /// The integer WBS and task fields are not nullable, so a row built without them stores 0,
        /// which cannot be told apart from a real 0.
        /// </summary>
        public int ParentWBS { get; set; }
        public string PercentComplete { get; set; }
        /// <summary>
        /// Predecessor and successor lists are held here as single strings, apart from the
        /// SuccessorTable rows.
        /// </summary>
        public string PredecessorList { get; set; }
        public DateTime? PrimaryConstraint_Date { get; set; }
        public string PrimaryConstraint_Type { get; set; }
        public string PrimaryResourceName { get; set; }
        public string ProjectFlagNode { get; set; }
        public string ProjectID { get; set; }
        public string ProjGUID { get; set; }
        public string RemainingDuration { get; set; }
        public string RemainingLaborUnit { get; set; }
        public string RemainingNonlaborUnit { get; set; }
        public string ResourceID { get; set; }
        public DateTime? ScheduledFinish { get; set; }
        public DateTime? ScheduledStart { get; set; }
        public DateTime? Start { get; set; }
        public string SuccessorList { get; set; }
        public int TaskId { get; set; }
        public string TaskName { get; set; }
        public int TaskWbsId { get; set; }
        public string TotalFloat { get; set; }
        public string WBSCode { get; set; }
        public int WbsID { get; set; }
        public string WBSName { get; set; }
        public string ProjectType { get; set; }
        public string UniqueRefID { get; set; }
        public string ProjectShortName { get; set; }
        public string ProjectName { get; set; }
        public string FilePath { get; set; }
        
        /// <summary>
        /// The user-defined fields come as numbered Type and Code pairs, spelled 01 to 09 and then
        /// 010; code that builds these names from a number has to use that exact spelling for the
        /// tenth pair.
        /// </summary>
        public string Udf01Type { get; set; }
        public string Udf02Type { get; set; }
        public string Udf03Type { get; set; }
        public string Udf04Type { get; set; }
        public string Udf05Type { get; set; }
        public string Udf06Type { get; set; }
        public string Udf07Type { get; set; }
        public string Udf08Type { get; set; }
        public string Udf09Type { get; set; }
        public string Udf010Type { get; set; }

        public string Udf01Code { get; set; }
        public string Udf02Code { get; set; }
        public string Udf03Code { get; set; }
        public string Udf04Code { get; set; }
        public string Udf05Code { get; set; }
        public string Udf06Code { get; set; }
        public string Udf07Code { get; set; }
        public string Udf08Code { get; set; }
        public string Udf09Code { get; set; }
        public string Udf010Code { get; set; }
    }
}
