/*
 * Describes one project row with a database-generated ID, schedule dates, duration and float
 * values, cost and unit totals, audit fields, and storage details. Dates are nullable while most
 * numbers are plain int, double or decimal, so an unset number reads as 0 rather than null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    public class ProjectTable
    {
        /// <summary>
        /// The database fills ID on insert, so new rows leave it at its default of 0.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ID { get; set; }
        public string Project_Name { get; set; }
        public string Parent_Project_Ids { get; set; }
        public string NodeId { get; set; }
        public int Proj_Id { get; set; }
        public int Wbs_Project_Id { get; set; }
        public string Project_ID { get; set; }
        public DateTime? Planned_Start_Date { get; set; }

        public DateTime? Scheduled_Finish_Date { get; set; }
        public DateTime? Must_Finish_By { get; set; }
        public double At_Completion_Duration { get; set; }
        public double Remaining_Duration { get; set; }
        public string Added_By { get; set; }
        public DateTime? Date_Added { get; set; }
        public DateTime? Data_Date { get; set; }
        public decimal Original_Budget { get; set; }
        public int Parent_WBS { get; set; }
        public DateTime? Actual_Start { get; set; }
        public DateTime? Actual_Finish { get; set; }
        public DateTime? Baseline_Start_Date { get; set; }
        public DateTime? Baseline_Finish_Date { get; set; }
        public double Baseline_Duration { get; set; }
        public decimal Total_Float { get; set; }
        /// <summary>
        /// Actual cost fields are double while the Budget cost fields below are decimal, so
        /// comparing actual against budget needs a conversion between the two types.
        /// </summary>
        public double Actual_Labor_Cost { get; set; }
        public double Actual_Labor_Unit { get; set; }
        public double Actual_material_Cost { get; set; }
        public double Actual_Non_Labour_Cost { get; set; }
        public double Actual_Non_Labour_Unit { get; set; }
        public double Actual_Expense_Cost { get; set; }


        public DateTime? LastUpdated { get; set; }
        public int Calendar_ID { get; set; }
        public string UniqueReferenceId { get; set; }
        public string Calendar_Name { get; set; }
        public decimal Budget_Expense_Cost { get; set; }
        public decimal Budget_Labor_Cost { get; set; }
        public decimal Budget_Material_Cost { get; set; }
        public decimal Budget_Non_Labor_cost { get; set; }
        public double Budget_Labor_Unit { get; set; }
        public double Budget_Non_Labor_Unit { get; set; }


        public string Project_Location { get; set; }
        /// <summary>
        /// ParentProjId is int?, so a missing parent is null, while Parent_WBS is a plain int where
        /// an unset value and 0 look the same.
        /// </summary>
        public int? ParentProjId { get; set; }

        public string ProjectFlag { get; set; }
        public string ProjectType { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedOn { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedOn { get; set; }
        /// <summary>
        /// IsDeleted defaults to false, so a row counts as not deleted unless a caller sets it.
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// ConnectionString and FilePath are plain strings with no format rule enforced here.
        /// </summary>
        public string ConnectionString { get; set; }


        public string FilePath { get; set; }
    }
}
