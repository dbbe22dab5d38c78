/*
 * Stores one activity code assignment per row: a generated key, an integer task number, the code
 * type, its scope and name, and the owning project identifier as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RenneBex.Business.DBModels
{
    public class UDFTable
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public int UdfID { get; set; }
        public int Task_Id { get; set; }
        public string Actv_code_type_scope { get; set; }
        public string Actv_code_type { get; set; }
        public string Actv_code_name { get; set; }
        public string ProjectID { get; set; }
    }
}
