/*
 * Stores one successor link of an activity with a database-generated SuccID, a virtual reference
 * to the owning Activities row, and the linked activity's status, dates and floats. Apart from the
 * key name, its fields match Predecessor name for name and type for type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    public class Successors
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int SuccID { get; set; }
        public virtual Activities Activity { get; set; }
        public string Activity_ID { get; set; }
        public string Activity_Name { get; set; }
        public string Activity_Status { get; set; }
        public string Relations { get; set; }
        public double Lag { get; set; }
        public string Resource_Name { get; set; }
        public string Critical { get; set; }
        public string Driving { get; set; }
        public int Task_id { get; set; }
        /// <summary>
        /// System.Nullable&lt;DateTime&gt; is the same type as DateTime?, so these dates copy to
        /// and from Predecessor's without conversion.
        /// </summary>
        public System.Nullable<DateTime> Start { get; set; }
        public System.Nullable<DateTime> Finish { get; set; }
        public System.Nullable<DateTime> Early_Start { get; set; }
        public System.Nullable<DateTime> Early_Finish { get; set; }
        public System.Nullable<DateTime> Late_Start { get; set; }
        public System.Nullable<DateTime> Late_Finish { get; set; }
        /// <summary>
        /// Free_Float needs a cast when copied from Activities, where it is double, while
        /// Total_Float is decimal in both.
        /// </summary>
        public decimal Free_Float { get; set; }
        public decimal Total_Float { get; set; }
        public double Remaining_Duration { get; set; }
        public string WBS_Name { get; set; }
    }
}
