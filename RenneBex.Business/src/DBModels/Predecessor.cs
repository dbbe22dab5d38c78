/*
 * Stores one predecessor link of an activity with a database-generated key, a reference to the
 * owning Activities row, and the linked activity's status, dates and floats.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    public class Predecessor
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int PredID { get; set; }
        /// <summary>
        /// Declared virtual so a runtime-created subclass can override it, as lazy-loading proxies
        /// do. Task_id below is a separate int that is not tied to this reference.
        /// </summary>
        public virtual Activities Activity { get; set; }
        public string Activity_ID { get; set; }
        public string Activity_Name { get; set; }
        public string Activity_Status { get; set; }
        public string Relations { get; set; }
        /// <summary>
        /// Lag is a double and both floats are decimal here, whereas PredecessorTable keeps the
        /// same values as strings.
        /// </summary>
        public double Lag { get; set; }
        public string Resource_Name { get; set; }
        public string Critical { get; set; }
        public string Driving { get; set; }
        public int Task_id { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? Finish { get; set; }
        public DateTime? Early_Start { get; set; }
        public DateTime? Early_Finish { get; set; }
        public DateTime? Late_Start { get; set; }
        public DateTime? Late_Finish { get; set; }
        public decimal Free_Float { get; set; }
        public decimal Total_Float { get; set; }
        public double Remaining_Duration { get; set; }
        public string WBS_Name { get; set; }
    }
}
