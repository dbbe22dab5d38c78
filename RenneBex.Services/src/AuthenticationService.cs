/*
 * Logs a user in against a Web API in two steps: GetToken posts the email and password as a
 * password grant to a TOKEN endpoint and parses the bearer token. Authenticate or
 * ConnectToEnterpriseDB then set that token as the shared HttpClient's Authorization header and
 * call a further endpoint under the base address given to the constructor. Authenticate posts the
 * login model and turns the reply into an AuthenticationContext, while ConnectToEnterpriseDB
 * fetches a database connection string into a UserContext. Failures, thrown exceptions included,
 * come back as a context with IsAuthorized false.
 */
using Newtonsoft.Json;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace RenneBex.Services
{
    /// <summary>
    /// Result of Authenticate: on success its values come from the login endpoint's JSON reply,
    /// while IsAuthorized and IsInvalidMachineCode are set only by Authenticate itself.
    /// </summary>
    public class AuthenticationContext
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public string Email { get; set; }
        public string UserEmail { get; set; }
        public string UserName { get; set; }
        public string Role { get; set; }
        public bool IsAuthorized { get; set; }
        public string ClientApiBaseUri { get; set; }
        public bool LoadFileFlag { get; set; }
        public bool IsInvalidMachineCode { get; set; }
    }

    /// <summary>
    /// Result of ConnectToEnterpriseDB; a successful one carries the login email and password
    /// alongside the fetched connection string.
    /// </summary>
    public class UserContext
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Role { get; set; }
        public bool IsAuthorized { get; set; }
        public string DBConnection { get; set; }
    }

    public class AuthenticationService
    {
        /// <summary>
        /// Shared by Authenticate and ConnectToEnterpriseDB; each overwrites its default
        /// Authorization header with the newest token, so later requests on this instance carry
        /// that token.
        /// </summary>
        HttpClient client;

        public AuthenticationService(string apiBaseUri)
        {
            client = new HttpClient();
            client.BaseAddress = new Uri(apiBaseUri);
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }

        #region Public Methods

        /// <summary>
        /// Authenticates with Web Api
        /// </summary>
        /// <param name="model">Model containing login credentials</param>
        /// <returns>AuthenticationContext</returns>
        public async Task<AuthenticationContext> Authenticate(LoginModel model)
        {
            try
            {
                // retrieve access token from Api
                TokenRootObject accessToken = await GetToken(model);

                //if unable to authenticate, return AuthenticationContext with IsAuthorized property set to false
                if (accessToken == null || String.IsNullOrEmpty(accessToken.access_token))
                {
                    return new AuthenticationContext() { IsAuthorized = false };
                }

                // The machine code is written into the model before serialization so that it
                // travels in the login request body; the token is kept in
                // PortfolioUser.AccessToken as well as on the client header.
                model.MachineCode = LicenseUpdater.MachineCode;
                PortfolioUser.AccessToken = accessToken.access_token;
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", PortfolioUser.AccessToken);
                // The trailing slash of BaseAddress is trimmed, so one slash stands before "api".
                var url = string.Format("{0}/api/UserAuthentication/PPUserLogin", client.BaseAddress.ToString().TrimEnd('/'));
                var jsonModel = JsonConvert.SerializeObject(model);
                var content = new StringContent(jsonModel, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(url, content);

                //if successful, deserialize content  and return AuthenticationContext
                if (response.IsSuccessStatusCode)
                {
                    var contents = response.Content.ReadAsStringAsync().Result;
                    // The reply body is matched by substring in this order, so a body holding both
                    // texts counts as a plain failure without the machine-code flag.
                    if (contents.Trim().Contains("Failure"))
                    {
                        return new AuthenticationContext { IsAuthorized = false };
                    }
                    else if (contents.Trim().Contains("Invalid user to access this machine"))
                    {
                        return new AuthenticationContext { IsAuthorized = false, IsInvalidMachineCode = true };
                    }
                    else
                    {
                        // Any other successful body is read as an AuthenticationContext, and
                        // IsAuthorized is forced to true whatever the server sent.
                        var importedUser = JsonConvert.DeserializeObject<AuthenticationContext>(contents);
                        importedUser.IsAuthorized = true;
                        return importedUser;
                    }
                }

                //otherwise return AuthenticationContext with IsAuthorized property set to false
                return new AuthenticationContext { IsAuthorized = false };
            }

            catch (Exception)
            {
                return new AuthenticationContext { IsAuthorized = false };
            }
        }

        /// <summary>
        /// Retrieve access token from Api
        /// </summary>
        /// <param name="model">Model containing login credentials</param>
        /// <returns>TokenRootObject</returns>
        private async Task<TokenRootObject> GetToken(LoginModel model)
        {
            // Starts as an empty object, so if the request or parsing throws, the caller gets a
            // null access_token, which both callers treat as failure.
            TokenRootObject result = new TokenRootObject();

            try
            {
                // A separate client is used here, so the Authorization header left on the field by
                // an earlier login is not sent to the token endpoint.
                HttpClient client = new HttpClient();
                Uri BaseUri;
                // Organizer and User roles get their token from model.ApiBaseUri, every other role
                // from model.ClientDomain; a trailing slash is dropped first, so a base of
                // host/app/ becomes host/app/TOKEN.
                if (model.Role == "Organizer" || model.Role == "User") { BaseUri = new Uri(String.Format("{0}/TOKEN", model.ApiBaseUri.TrimEnd('/'))); }
                else { BaseUri = new Uri(String.Format("{0}/TOKEN", model.ClientDomain.TrimEnd('/'))); }

                // Form fields of an OAuth 2 password grant, with the email sent as the username.
                var values = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
                values.Add(new System.Collections.Generic.KeyValuePair<string, string>("grant_type", "password"));
                values.Add(new System.Collections.Generic.KeyValuePair<string, string>("username", model.Email));
                values.Add(new System.Collections.Generic.KeyValuePair<string, string>("password", model.Password));

                var req = new HttpRequestMessage(HttpMethod.Post, BaseUri)
                {
                    Content = new FormUrlEncodedContent(values)
                };

                // Whatever body comes back is parsed without a status check, and a reply lacking
                // an access_token field leaves that property null.
                var response = await client.SendAsync(req);
                using (var content = response.Content)
                {
                    var stream = await content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<TokenRootObject>(stream);
                }

            }
            catch (Exception) { }

            return result;
        }

        /// <summary>
        /// Uses authentication token to retrieve user's database connection string
        /// </summary>
        /// <param name="model">Model containing login credentials</param>
        /// <returns>UserContext</returns>
        public async Task<UserContext> ConnectToEnterpriseDB(LoginModel model)
        {
            try
            {
                //get security Token
                var tokenRootObject = await GetToken(model);

                if (tokenRootObject != null && !String.IsNullOrEmpty(tokenRootObject.access_token))
                {
                    // The user name returned with the token, not the login email, becomes the
                    // result's UserId.
                    model.UserId = tokenRootObject.userName;
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", tokenRootObject.access_token);
                    var url = string.Format("{0}/api/DataBaseConfig/GetDataBaseConnection/", client.BaseAddress.ToString().TrimEnd('/'));
                    var response = await client.GetAsync(url);

                    if (response.IsSuccessStatusCode)
                    {
                        var contents = response.Content.ReadAsStringAsync().Result;
                        // The body is a JSON string literal, so it is deserialized as string to
                        // strip the quotes and escapes.
                        string connection = JsonConvert.DeserializeObject<string>(contents);
                        // Role is always Admin here, whatever model.Role was.
                        return new UserContext()
                        {
                            IsAuthorized = true,
                            UserId = model.UserId,
                            UserName = model.Email,
                            Password = model.Password,
                            DBConnection = connection,
                            Role = "Admin"
                        };
                    }
                }
                return new UserContext { IsAuthorized = false };

            }
            catch (Exception) { return new UserContext { IsAuthorized = false }; }
        }

        #endregion

        public class TokenRootObject
        {
            public string access_token { get; set; }
            public string token_type { get; set; }
            public int expires_in { get; set; }
            public string userName { get; set; }
            /// <summary>
            /// These keys begin with a dot, which a C# name cannot, so they are mapped explicitly.
            /// </summary>
            [JsonProperty(".issued")]
            public string issued { get; set; }
            [JsonProperty(".expires")]
            public string expires { get; set; }
        }
    }
}
