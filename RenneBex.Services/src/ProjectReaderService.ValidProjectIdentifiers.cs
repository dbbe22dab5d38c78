/*
 * Builds a comma-separated string of project identifiers the current user may access, chosen by
 * role: organizer users query the client web API and filter projects by path, organizers get
 * ProjectId unchanged, and users get ProjectId only when it is set and not "0". Any other case
 * returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneBex.Infrastructure;
using RenneBex.Business.WebApiModels;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        /// <summary>
        /// Method to get the valid project Identifiers, accessible by the Currently logged in user.
        /// </summary>
        public async Task<string> GetValidProjectIdentifiers(bool IsSQLite, string path)
        {
            if (PortfolioUser.UserRole == Role.OrganizerUser)
            {
                var webApiHelper = new WebApiHelper(PortfolioUser.ClientWebApiUri);

                var result = await webApiHelper.GetProjects();
                List<ProjectModel> projectModels = result;

                if (projectModels != null && projectModels.Count > 0)
                {
                    if (IsSQLite)
                    {
                        // SQLite mode keeps only IDs that begin with path; otherwise any ID
                        // containing path is kept, so path "12" keeps "3128" only in the
                        // non-SQLite case.
                        projectModels = projectModels.Where(t => t.Project_ID.StartsWith(path)).ToList();
                    }
                    else
                    {
                        projectModels = projectModels.Where(t => t.Project_ID.Contains(path)).ToList();
                    }

                    var validIds = projectModels.Select(t => t.Parent_Project_Ids).ToList();

                    // Duplicate Parent_Project_Ids values are joined only once, so two projects
                    // both holding "5" yield "5".
                    var commaSeparatedIds = string.Join(",", validIds.Distinct());

                    return commaSeparatedIds;
                }

                // Reached when the API returns null or no projects.
                return string.Empty;
            }

            if (PortfolioUser.UserRole == Role.Organizer)
            {
                var commaSeparatedIds = ProjectId;

                return commaSeparatedIds;
            }

            if (PortfolioUser.UserRole == Role.User)
            {
                // A ProjectId of "0" counts as unset.
                if (!(string.IsNullOrEmpty(ProjectId) || ProjectId == "0"))
                {
                    var commaSeparatedIds = ProjectId;

                    return commaSeparatedIds;
                }
            }

            return string.Empty;
        }
    }
}
