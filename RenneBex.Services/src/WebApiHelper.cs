/*
 * Calls a web API at one base address to fetch projects, post P6 server and license requests, and
 * check a user's load-file status. The constructor sets a JSON Accept header and, when
 * PortfolioUser holds an access token, a Bearer authorization header, and every later call reuses
 * these defaults. Each method builds its URL from the base address with any trailing slash
 * removed, sends a GET or a JSON POST, and on a success status reads the body. On a non-success
 * status it returns an empty or default value rather than an error.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Caching;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Net;
using RenneBex.Business.WebApiModels;
using Newtonsoft.Json;
#endregion

namespace RenneBex.Services
{
    public class WebApiHelper
    {
        private HttpClient client;
        public WebApiHelper(string apiBaseUri)
        {
            client = new HttpClient();
            client.BaseAddress = new Uri(apiBaseUri);
            // The token is read only here, so a token set after construction never reaches this
            // client's requests.
            if (PortfolioUser.AccessToken != null)
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", PortfolioUser.AccessToken);
            }
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<List<ProjectModel>> GetProjects()
        {
            var url = string.Format("{0}/api/Projects/GetProjects/{1}", client.BaseAddress.ToString().TrimEnd('/'), PortfolioUser.Id);
            HttpResponseMessage response = await client.GetAsync(url);
            if (response.IsSuccessStatusCode)
            {
                var content = response.Content.ReadAsStringAsync().Result;
                var model = JsonConvert.DeserializeObject<List<ProjectModel>>(content);
                return model;
            }
            else
            {
                // A failed status yields an empty list, so callers see the same result as a user
                // with no projects.
                return new List<ProjectModel>();
            }
        }

        public async Task<ServerP6Model> GetP6SqlCredentials(ServerP6Model model)
        {
            var url = string.Format("{0}/api/ServerP6/P6ServerConnection/", client.BaseAddress.ToString().TrimEnd('/'));
            string userText = JsonConvert.SerializeObject(model);
            // The model is sent as a UTF-8 JSON body.
            StringContent stringContent = new StringContent(userText, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, stringContent);
            if (response.IsSuccessStatusCode)
            {
                var content = response.Content.ReadAsStringAsync().Result;
                var responseModel = JsonConvert.DeserializeObject<ServerP6Model>(content);
                return responseModel;
            }
            else
            {
                // On failure a new default-valued model comes back, not the model that was sent.
                return new ServerP6Model();
            }
        }

        public async Task<string> UpgradeLicense(LicenseModel model)
        {
            var url = string.Format("{0}/api/LicenseStatus/UserLicenseRequest/", client.BaseAddress.ToString().TrimEnd('/'));
            string userText = JsonConvert.SerializeObject(model);
            StringContent stringContent = new StringContent(userText, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, stringContent);
            if (response.IsSuccessStatusCode)
            {
                var content = response.Content.ReadAsStringAsync().Result;
                // Any success status maps to the literal "Success" and any failure to an empty
                // string, so callers test the returned text.
                return "Success";
            }
            else
            {
                return string.Empty;
            }
        }

        public async Task<bool> GetLoadFileStatus(string userId)
        {
            var url = string.Format("{0}/api/UserAuthentication/GetLoadFileStatus/{1}", client.BaseAddress.ToString().TrimEnd('/'), userId);
            HttpResponseMessage response = await client.GetAsync(url);
            if (response.IsSuccessStatusCode)
            {
                var content = response.Content.ReadAsStringAsync().Result;
                // The body must be a JSON boolean such as true.
                var model = JsonConvert.DeserializeObject<bool>(content);
                return model;
            }
            else
            {
                // A failed status gives false, the same value as a false answer from the server.
                return false;
            }
        }
    }
}
