// Stands in for the RenneBex web API (an ASP.NET Web API behind an OAuth password-grant /TOKEN endpoint) that the program
// logs in to, gets its enterprise database connection from and reads projects from: a small HttpListener server on
// 127.0.0.1 (a free port) serving the endpoints and JSON shapes AuthenticationService, WebApiHelper and DataManager send
// and read. It answers from the users and projects the test gives it; its licence endpoint always refuses. Main runs it
// beside the program: WebApi.exe port email:password[:role] ... (role User when none is given).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public sealed class WebApiServer : IDisposable
    {
        private sealed class Account
        {
            public int Id;
            public string UserId = Guid.NewGuid().ToString(), Email, Password, Role, DbConnection;
        }

        private readonly List<Account> users = new List<Account>();
        private readonly List<JObject> projects = new List<JObject>();
        private readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
        private readonly HttpListener listener = new HttpListener();

        /// <summary>The base address, e.g. http://127.0.0.1:41234/</summary>
        public string BaseUri { get; private set; }

        public WebApiServer() : this(FreePort())
        {
        }

        public WebApiServer(int port)
        {
            BaseUri = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUri);
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>Serves on the given port with the given users until the process is ended (Ctrl+C).</summary>
        public static void Main(string[] args)
        {
            var server = new WebApiServer(int.Parse(args[0]));
            for (int i = 1; i < args.Length; i++)
            {
                string[] user = args[i].Split(':');
                server.AddUser(i, user[0], user[1], user.Length > 2 ? user[2] : "User", null);
            }
            Console.WriteLine("Serving " + server.BaseUri);
            Thread.Sleep(Timeout.Infinite);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void AddUser(int id, string email, string password, string role, string dbConnection)
        {
            lock (users) users.Add(new Account { Id = id, Email = email, Password = password, Role = role, DbConnection = dbConnection });
        }

        public void AddProject(object project)
        {
            lock (users) projects.Add(JObject.FromObject(project));
        }

        /// <summary>The projects the server holds (given by the test or posted to api/Projects).</summary>
        public List<JObject> Projects
        {
            get { lock (users) return projects.ToList(); }
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e) { Write(context, 500, e.Message); }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            string path = context.Request.Url.AbsolutePath, method = context.Request.HttpMethod;
            string bearer = (context.Request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
            lock (users)
            {
                Account caller;
                tokens.TryGetValue(bearer, out caller);
                if (method == "POST" && path == "/TOKEN")
                {
                    // Form fields grant_type=password, username, password.
                    var form = body.Split('&').Select(p => p.Split('=')).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
                    Account user = users.FirstOrDefault(u => form.ContainsKey("grant_type") && form["grant_type"] == "password"
                        && form.ContainsKey("username") && string.Equals(u.Email, form["username"], StringComparison.OrdinalIgnoreCase)
                        && form.ContainsKey("password") && u.Password == form["password"]);
                    if (user == null)
                    {
                        Write(context, 400, new { error = "invalid_grant", error_description = "The user name or password is incorrect." });
                        return;
                    }
                    string token = Guid.NewGuid().ToString("N");
                    // Tokens here live only in memory and never expire, although the answer claims
                    // a day; an ASP.NET OAuth bearer server refuses a token once its expiry has
                    // passed.
                    tokens[token] = user;
                    DateTime now = DateTime.UtcNow;
                    Write(context, 200, new Dictionary<string, object> { { "access_token", token }, { "token_type", "bearer" }, { "expires_in", 86399 },
                        { "userName", user.Email }, { ".issued", now.ToString("r") }, { ".expires", now.AddDays(1).ToString("r") } });
                }
                else if (method == "POST" && path == "/api/Projects")
                {
                    // Posted without a token by DataManager.GetProjectsFromMySQL.
                    projects.Add(JObject.Parse(body));
                    Write(context, 201, null);
                }
                else if (caller == null)
                    Write(context, 401, new { Message = "Authorization has been denied for this request." });
                else if (method == "POST" && path == "/api/UserAuthentication/PPUserLogin")
                {
                    var login = JObject.Parse(body);
                    if (!string.Equals((string)login["Email"], caller.Email, StringComparison.OrdinalIgnoreCase))
                        Write(context, 200, "Failure");
                    else
                        Write(context, 200, new { caller.Id, caller.UserId, caller.Email, UserName = caller.Email, caller.Role, ClientApiBaseUri = BaseUri, LoadFileFlag = false });
                }
                else if (method == "GET" && path == "/api/DataBaseConfig/GetDataBaseConnection/")
                    Write(context, 200, caller.DbConnection);
                else if (method == "GET" && path == "/api/Projects/GetProjects/" + caller.Id)
                    Write(context, 200, projects);
                else if (method == "POST" && path == "/api/LicenseStatus/UserLicenseRequest/")
                    Write(context, 403, "No licence is granted here.");
                else
                    Write(context, 404, new { Message = "No resource matches " + path });
            }
        }

        private static void Write(HttpListenerContext context, int status, object answer)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "" : JsonConvert.SerializeObject(answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
