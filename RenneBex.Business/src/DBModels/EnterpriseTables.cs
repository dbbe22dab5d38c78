/*
 * Entity classes for the central database's organizer, organizer user, user-to-project relation,
 * WBS, activity code type and activity resource tables. Each has an identity key that the database
 * assigns on insert. Organizer and OrganizerUser carry the same
 * CreatedBy/CreatedOn/UpdatedBy/UpdatedOn columns and an IsDeleted flag. The relation class holds
 * only a UserId and ProjId pair, which GetProjectsFromMySQL reads from organizeruserprojectrels by
 * UserId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    /// <summary>
    /// Entities that the two contexts of RenneBex.Services (EnterpriseDBContext, ImportDBContext)
    /// name beside the others here; columns as DataManager's SQL writes them.
    /// </summary>
    public class Organizer
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ID { get; set; }
        public string OrganizerName { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string PhoneNumber { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// Both timestamps are nullable, so a row may carry no creation or update time. The
        /// matching By fields are plain strings.
        /// </summary>
        public DateTime? CreatedOn { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public bool IsDeleted { get; set; }
    }

    public class OrganizerUser
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ID { get; set; }
        /// <summary>
        /// OrganizerId is a non-nullable int, so an OrganizerUser built without one carries 0.
        /// </summary>
        public int OrganizerId { get; set; }
        public string UserName { get; set; }
        public string UserMail { get; set; }
        public string PhoneNumber { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedOn { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public bool IsDeleted { get; set; }
    }

    public class OrganizerUserProjectRel
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ID { get; set; }
        /// <summary>
        /// Each row pairs one UserId with one ProjId. A user with several projects has several
        /// rows, and GetProjectsFromMySQL collects the ProjId of every one of them.
        /// </summary>
        public int UserId { get; set; }
        public int ProjId { get; set; }
    }

    public class ProjWbsTable
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ID { get; set; }
        /// <summary>
        /// Wbs_Id, Proj_Id and Parent_Wbs_Id are separate from the generated ID. None of them is
        /// nullable, so each defaults to 0 when unset.
        /// </summary>
        public int Wbs_Id { get; set; }
        public int Proj_Id { get; set; }
        public int Parent_Wbs_Id { get; set; }
        public string Wbs_Short_Name { get; set; }
        public string Wbs_Name { get; set; }
        public string Proj_Node_Flag { get; set; }
    }

    public class ActvTypeTable
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ID { get; set; }
        public int Proj_Id { get; set; }
        public string Actv_code_type { get; set; }
        public string Actv_code_type_scope { get; set; }
    }

    /// <summary>
    /// Resource of an activity, beside Predecessor and Successors (ImportDBContext.Resources).
    /// </summary>
    public class Resources
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ResID { get; set; }
        /// <summary>
        /// Activity navigates to the owning Activities row, and Task_id is stored beside it as a
        /// plain int.
        /// </summary>
        public virtual Activities Activity { get; set; }
        public int Task_id { get; set; }
        public string Resource_ID { get; set; }
        public string Resource_Name { get; set; }
    }
}
