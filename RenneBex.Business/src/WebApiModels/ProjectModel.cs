/*
 * Flat carrier for one project's identity, dates, durations, costs, units, audit fields and
 * storage location. Dates are nullable, so a missing date stays null. Numbers default to 0, which
 * cannot be told apart from a real zero.
 */
using System;



namespace RenneBex.Business.WebApiModels

{

    public class ProjectModel

    {

        /// <summary>
        /// Several ids sit side by side: ID and Proj_Id are ints, while Project_ID and NodeId are
        /// strings. Nothing here relates them.
        /// </summary>
        public int ID { get; set; }



        public string Project_Name { get; set; }



        /// <summary>
        /// A string, unlike the nullable int ParentProjId further down.
        /// </summary>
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



        /// <summary>
        /// An int here, whereas Tasks.Parent_WBS is a string.
        /// </summary>
        public int Parent_WBS { get; set; }

        

        public DateTime? Actual_Start { get; set; }



        public DateTime? Actual_Finish { get; set; }

        

        public DateTime? Baseline_Start_Date { get; set; }



        public DateTime? Baseline_Finish_Date { get; set; }



        public double Baseline_Duration { get; set; }



        public decimal Total_Float { get; set; }



        /// <summary>
        /// Actual costs and units use double, while Original_Budget, Total_Float and the budget
        /// costs use decimal, so mixing them needs explicit conversion.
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
        /// Nullable, so having no parent can be held as null rather than 0.
        /// </summary>
        public int? ParentProjId { get; set; }



        public string ProjectFlag { get; set; }



        public string ProjectType { get; set; }



        public string CreatedBy { get; set; }



        public DateTime? CreatedOn { get; set; }



        public string UpdatedBy { get; set; }



        public DateTime? UpdatedOn { get; set; }



        public bool IsDeleted { get; set; }



        /// <summary>
        /// ConnectionString and FilePath are both plain strings, and nothing here decides which one
        /// applies.
        /// </summary>
        public string ConnectionString { get; set; }



        public string FilePath { get; set; }

    }

}
