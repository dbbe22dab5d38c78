/*
 * Runs the login, enterprise database, project list and licence calls against a local WebApiServer
 * with one registered user, in the order the screens make them. Settings flow through the static
 * PortfolioUser: the authenticated user is stored there and its ClientWebApiUri points the later
 * calls at the server. Dispose stops the server and resets PortfolioUser, and the PortfolioUser
 * collection keeps tests sharing that static state from running at once.
 */
using System;
using System.Threading.Tasks;
using RenneBex.Business.WebApiModels;
using RenneBex.Services;
using WebApi;
using Xunit;

namespace RenneBex.Tests.Services
{
    /// <summary>The web API jobs against the stand-in server (stubs/WebApi) on 127.0.0.1.</summary>
    [Collection("PortfolioUser")]
    public class WebApiTests : IDisposable
    {
        private readonly WebApiServer server = new WebApiServer();

        public WebApiTests()
        {
            server.AddUser(7, "planner@example.org", "s3cret", "Organizer", "server=127.0.0.1;database=PPEnterpriseDB");
        }

        public void Dispose()
        {
            server.Dispose();
            // Clears the user and token kept statically so the next test starts signed out.
            PortfolioUser.SetUserInfo(new AuthenticationContext());
            PortfolioUser.AccessToken = null;
        }

        private LoginModel Login(string role, string password)
        {
            return new LoginModel { Email = "planner@example.org", Password = password, Role = role, ApiBaseUri = server.BaseUri, ClientDomain = server.BaseUri };
        }

        [Fact]
        public async Task SignedInUserGetsItsDatabaseAndProjectsButNoLicence()
        {
            server.AddProject(new ProjectModel { ID = 3, Project_Name = "Bridge", NodeId = "n-3", Proj_Id = 4711 });

            // UserLoginViewModel: log in, then keep the user for the session.
            AuthenticationContext user = await new AuthenticationService(server.BaseUri).Authenticate(Login("Organizer", "s3cret"));
            Assert.True(user.IsAuthorized);
            Assert.Equal("7 planner@example.org Organizer", user.Id + " " + user.Email + " " + user.Role);
            // Needed before the next calls, which take their base URI from
            // PortfolioUser.ClientWebApiUri.
            PortfolioUser.SetUserInfo(user);

            // DatabaseConfigViewModel: the enterprise database of the user.
            UserContext db = await new AuthenticationService(PortfolioUser.ClientWebApiUri).ConnectToEnterpriseDB(Login("OrganizerUser", "s3cret"));
            Assert.True(db.IsAuthorized);
            Assert.Equal("server=127.0.0.1;database=PPEnterpriseDB", db.DBConnection);

            // ProjectsGroupViewModel and LicenseHelper.
            var api = new WebApiHelper(PortfolioUser.ClientWebApiUri);
            ProjectModel project = Assert.Single(await api.GetProjects());
            Assert.Equal("3 Bridge n-3 4711", project.ID + " " + project.Project_Name + " " + project.NodeId + " " + project.Proj_Id);
            // An empty reply is what this user gets for a licence upgrade.
            Assert.Equal(string.Empty, await api.UpgradeLicense(new LicenseModel { Email = "planner@example.org", UserId = 7, MachineCode = "M-1", Role = "Organizer" }));
        }

        [Fact]
        public async Task AWrongPasswordIsRefused()
        {
            // A refused password comes back as an unauthorised context rather than an exception,
            // for both the login and the database call.
            Assert.False((await new AuthenticationService(server.BaseUri).Authenticate(Login("Organizer", "guess"))).IsAuthorized);
            Assert.False((await new AuthenticationService(server.BaseUri).ConnectToEnterpriseDB(Login("OrganizerUser", "guess"))).IsAuthorized);
        }
    }
}
