/*
 * Carries login input and account details as plain properties; UserId is a string here, while
 * LicenseModel holds it as an int.
 */
namespace RenneBex.Business.WebApiModels

{

    public class LoginModel

    {

        public string Email { get; set; }



        public string Password { get; set; }



        public string ClientDomain { get; set; }



        public string ApiBaseUri { get; set; }



        public string Role { get; set; }



        public string UserId { get; set; }



        public string MachineCode { get; set; }



        public bool IsTrialLicense { get; set; }

    }

}
