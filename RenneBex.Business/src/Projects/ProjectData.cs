using System;
using System.Collections.Generic;


namespace RenneBex.Business.Projects
{
    /// <summary>
    /// Project Data
    /// </summary>
    public class ProjectData
    {
        public string Project_ID { get; set; }
        public string Project_Name { get; set; }
        /// <summary>
        /// Dates are non-nullable here, so a missing date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime Planned_Start_Date { get; set; }
        public DateTime Scheduled_Finish_Date { get; set; }
        public DateTime Must_Finish_By { get; set; }
        public string Added_By { get; set; }
        public DateTime Date_Added { get; set; }
        public DateTime Data_Date { get; set; }
        public DateTime Actual_Start { get; set; }
        public DateTime Actual_Finish { get; set; }
        public double Project_Duration { get; set; }

        public double At_Completion_Duration { get; set; }
        public double Remaining_Duration { get; set; }
        public double Actual_Duration { get; set; }
        public decimal Original_Budget { get; set; }
        public string Parent_WBS { get; set; }
        public decimal Total_Float { get; set; }

        /// <summary>
        /// Actual Labor Cost
        /// </summary>
        public decimal Actual_Labor_Cost
        { get; set; }
        /// <summary>
        /// Actual Labor Unit
        /// </summary>
        public string Actual_Labor_Unit
        { get; set; }
        /// <summary>
        /// Actual Material Cost
        /// </summary>
        public decimal Actual_Material_Cost
        { get; set; }
        /// <summary>
        /// Actual Nonlabor Cost
        /// </summary>
        public decimal Actual_Non_Labour_Cost
        { get; set; }
        /// <summary>
        /// Actual Nonlabor Unit
        /// </summary>
        public string Actual_Non_Labour_Unit
        { get; set; }
        /// <summary>
        /// Actual Expense Cost
        /// </summary>
        public decimal Actual_Expense_Cost
        { get; set; }
        /// <summary>
        /// Budget Expense Cost
        /// </summary>
        public decimal Budget_Expense_Cost
        { get; set; }

        /// <summary>
        /// Project Type
        /// </summary>
        public string Project_Type
        { get; set; }

        public string Location
        { get; set; }


        /// <summary>
        /// Per-task baseline entries. The property may be null until it is set.
        /// </summary>
        public IEnumerable<TaskBaseLine> TaskBaseLine { get; set; }
    }
}
