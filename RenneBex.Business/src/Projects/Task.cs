/*
 * Two plain data holders: Tasks carries project-level dates, durations, costs and names, and
 * TaskBaseLine carries one baseline's start, finish and duration, reached through
 * Tasks.TaskBaseLine.
 */
using System;

using System.Collections.Generic;



namespace RenneBex.Business.Projects

{

    public class Tasks

    {

        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Actual_Start { get; set; }



        public DateTime Actual_Finish { get; set; }



        public Double Project_Duration { get; set; }



        public Double At_Completion_Duration { get; set; }



        public Double Remaining_Duration { get; set; }



        public Double Actual_Duration { get; set; }



        public Decimal Original_Budget { get; set; }



        public string Parent_WBS { get; set; }



        public decimal Total_Float { get; set; }



        public decimal Actual_Labor_Cost { get; set; }



        /// <summary>
        /// Unit fields here are strings, while costs are decimal and durations Double.
        /// </summary>
        public string Actual_Labor_Unit { get; set; }



        public decimal Actual_Material_Cost { get; set; }



        public decimal Actual_Non_Labour_Cost { get; set; }



        public string Actual_Non_Labour_Unit { get; set; }



        public decimal Actual_Expense_Cost { get; set; }



        public decimal Budget_Expense_Cost { get; set; }



        public string Project_Type { get; set; }



        public string Location { get; set; }



        public string Project_Name { get; set; }

            

        public string Default_Calendar { get; set; }



        /// <summary>
        /// Null until assigned, so readers must check it before enumerating.
        /// </summary>
        public IEnumerable<TaskBaseLine> TaskBaseLine { get; set; }



    }



    public class TaskBaseLine

    {

        public DateTime Baseline_Start_Date { get; set; }



        public DateTime Baseline_Finish_Date { get; set; }



        public double Baseline_Duration { get; set; }

    }



}
