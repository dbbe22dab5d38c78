/*
 * Carries license data as plain properties; Expiry is a string, so any date meaning depends on
 * whoever parses it.
 */
namespace RenneBex.Business.WebApiModels

{

    public class LicenseModel

    {

        public string Email { get; set; }



        public int UserId { get; set; }



        public string MachineCode { get; set; }



        public bool IsTrialLicense { get; set; }



        public string Content { get; set; }



        public string Expiry { get; set; }



        public string Role { get; set; }

    }

}
