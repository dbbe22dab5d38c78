namespace RenneBex.Services
{
    /// <summary>
    /// The signed-in user of this session: set after the log-in (SetUserInfo, the token, the
    /// database connection) and read by the services and modules.
    /// </summary>
    public static class PortfolioUser
    {
        public static int Id { get; set; }
        public static string UserName { get; set; }
        public static string Email { get; set; }
        public static string RoleName { get; set; }
        public static Role UserRole { get; set; }
        public static string AccessToken { get; set; }
        public static string ClientWebApiUri { get; set; }
        public static string EnterpriseConnectionString { get; private set; }

        /// <summary>
        /// The bearer header value of the session's token.
        /// </summary>
        public static string Authorization
        {
            get { return string.IsNullOrEmpty(AccessToken) ? null : "Bearer " + AccessToken; }
        }

        public static void SetConnectionString(string connectionString)
        {
            EnterpriseConnectionString = connectionString;
        }

        public static void SetUserInfo(AuthenticationContext context)
        {
            Role role;
            Id = context.Id;
            UserName = context.UserName;
            Email = string.IsNullOrEmpty(context.Email) ? context.UserEmail : context.Email;
            RoleName = context.Role;
            UserRole = System.Enum.TryParse(context.Role, out role) ? role : Role.User;
            ClientWebApiUri = context.ClientApiBaseUri;
        }
    }
}
