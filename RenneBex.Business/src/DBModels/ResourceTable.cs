/*
 * Stores one resource row linked to a TaskTable through the virtual Tasks property, with its
 * identifiers, rates, calendar and contact details.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    public class ResourceTable
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ResID { get; set; }

        public virtual TaskTable Tasks { get; set; }
        public string Resource_Name { get; set; }
        /// <summary>
        /// Resource_ID, Role_Id, Calendar_Id, Unit_Of_Measure and Parent_Resource_Id are ints
        /// defaulting to 0. Max_Units, Default_Units, OverTime_Factor and Standard_Rate are
        /// strings, so they must be parsed before arithmetic.
        /// </summary>
        public int Resource_ID { get; set; }
        public int Role_Id { get; set; }
        public int Calendar_Id { get; set; }
        public string Resource_Type { get; set; }
        /// <summary>
        /// System.Nullable&lt;DateTime&gt; is the same type as DateTime?, so Resource_Start may be
        /// null.
        /// </summary>
        public System.Nullable<DateTime> Resource_Start { get; set; }
        public string Max_Units { get; set; }
        public string Default_Units { get; set; }
        public string OverTime_Factor { get; set; }
        public string Standard_Rate { get; set; }
        public string Cost_Unit_Of_Resource { get; set; }
        public string Currency { get; set; }
        public string Calendar { get; set; }
        public string Primary_Role { get; set; }
        public int Unit_Of_Measure { get; set; }
        public string Resource_Code { get; set; }
        public string Title { get; set; }
        public string Employee_Code { get; set; }
        public string Office_Phone { get; set; }
        public string Email_Address { get; set; }
        public int Parent_Resource_Id { get; set; }
        public string ProjectID { get; set; }
    }
}
