/*
 * Maps one successor-link row per record using the DataAnnotations attributes that Entity
 * Framework reads. Each row is keyed by a database-generated identity and tied to a TaskTable row
 * through the Tasks navigation. Schedule dates are nullable, while lags, floats and durations are
 * kept as text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    public class SuccessorTable
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int SuccID { get; set; }
        /// <summary>
        /// Being virtual lets Entity Framework substitute a lazy-loading proxy when that feature is
        /// enabled; no foreign key property is declared, so the key column comes from convention.
        /// </summary>
        public virtual TaskTable Tasks { get; set; }
        public string Lags { get; set; }
        public string Relations { get; set; }
        public string Successor { get; set; }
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
        /// <summary>
        /// Floats and durations are strings, so sorting or comparing them numerically needs parsing
        /// first, with empty or null text handled.
        /// </summary>
        public string Free_Float { get; set; }
        public string Total_Float { get; set; }
        public string Remaining_Duration { get; set; }
        public string WBS_Name { get; set; }
        public string ProjectID { get; set; }
        /// <summary>
        /// This is a string, whereas TaskTable.TaskId is an int, so matching the two requires a
        /// conversion.
        /// </summary>
        public string Task_ID { get; set; }
    }
}
