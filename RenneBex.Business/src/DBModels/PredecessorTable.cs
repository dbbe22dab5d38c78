/*
 * Stores one predecessor row linked to a TaskTable through its virtual Tasks property, with most
 * numeric values held as text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    public class PredecessorTable
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int PredID { get; set; }

        public virtual TaskTable Tasks { get; set; }
        /// <summary>
        /// Lags and Lag are two separate string fields. Free_Float, Total_Float and
        /// Remaining_Duration are strings too, so callers must parse them and handle null or
        /// non-numeric text themselves.
        /// </summary>
        public string Lags { get; set; }
        public string Relations { get; set; }
        public string Predecessor { get; set; }
        public string Lag { get; set; }
        public string Activity_ID { get; set; }
        public string Activity_Name { get; set; }
        public string Activity_Status { get; set; }
        public string Resource_Name { get; set; }
        public string Critical { get; set; }
        public string Driving { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? Finish { get; set; }
        public DateTime? Early_Start { get; set; }
        public DateTime? Early_Finish { get; set; }
        public DateTime? Late_Start { get; set; }
        public DateTime? Late_Finish { get; set; }
        public string Free_Float { get; set; }
        public string Total_Float { get; set; }
        public string Remaining_Duration { get; set; }
        public string WBS_Name { get; set; }




        /// <summary>
        /// ProjectID and Task_ID are strings, while the key PredID is an int the database assigns
        /// on insert.
        /// </summary>
        public string ProjectID { get; set; }
        public string Task_ID { get; set; }
    }
}
