using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Prism.Events;
using RenneBex.Modules.Projects.Menus;
using RenneBex.Modules.Projects.Views;
using RenneBex.Services;
using RenneBex.Tests.Services;
using Xunit;

namespace RenneBex.Tests.Projects
{
    /// <summary>
    /// The projects tree as the program runs it after login: ProjectsGroupViewModel on the real
    /// services, joined to the other screens by an event aggregator. ProjectsService keeps the tree
    /// and the layout, DataManager the loaded tasks, in the PortfolioProjectSolo folder of the
    /// application data (on Mono ~/.config); those files are moved aside for each test and put back after it.
    /// </summary>
    public abstract class ProjectsTestBase : IDisposable
    {
        private readonly AppDataFiles owned = new AppDataFiles("PortfolioManager.pm", "Layout", "PortfolioDb.sqlite");

        /// <summary>Where a test writes the project files it loads.</summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "RenneBexProjects" + Guid.NewGuid().ToString("N"));
        protected readonly EventAggregator Events = new EventAggregator();
        internal readonly RecordingLogger Logger = new RecordingLogger();
        // The aggregator holds subscribers weakly, as Prism does: the started trees stay referenced here.
        private readonly List<ProjectsGroupViewModel> started = new List<ProjectsGroupViewModel>();

        protected ProjectsTestBase()
        {
            Directory.CreateDirectory(Dir);
        }

        public void Dispose()
        {
            owned.Dispose();
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// A start of the program: the tree read from the saved file, as after login. A restart gets
        /// an aggregator of its own, so the earlier tree hears nothing of it.
        /// </summary>
        protected ProjectsGroupViewModel Start(IEventAggregator events = null)
        {
            var tree = new ProjectsGroupViewModel(events ?? Events, null, Logger, new ProjectsService(Logger), new ProjectReaderService(Logger));
            tree.GenerateMenu();
            started.Add(tree);
            return tree;
        }

        /// <summary>A Primavera .xer export with one project (the PROJECT and PROJWBS tables).</summary>
        protected static string WriteXer(string folder, string name, string shortName, int projId)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllLines(path, new[]
            {
                "ERMHDR\t8.0",
                "%T\tPROJECT",
                "%F\tproj_id\tproj_short_name\tPLAN_START_DATE\tSCD_END_DATE\tplan_end_date\tCLNDR_ID\tadd_by_name\tlast_tasksum_date\tadd_date\tlast_recalc_date",
                "%R\t" + projId + "\t" + shortName + "\t2024-01-02 08:00\t2024-06-28 17:00\t\t\tplanner\t\t\t",
                "%T\tPROJWBS",
                "%F\twbs_id\tparent_wbs_id\twbs_name\torig_cost",
                "%R\t7\t0\t" + shortName + "\t1000",
                "%E",
            });
            return path;
        }

        /// <summary>What the load dialog publishes for one picked file or folder.</summary>
        protected static List<ProjectConfigurationViewModel.FileSystemItem> Picked(string path, bool folder = false)
        {
            return new List<ProjectConfigurationViewModel.FileSystemItem>
            {
                new ProjectConfigurationViewModel.FileSystemItem
                {
                    Path = path,
                    Name = Path.GetFileName(path),
                    Type = folder ? ProjectConfigurationViewModel.FileSystemItemType.Folder : ProjectConfigurationViewModel.FileSystemItemType.File
                }
            };
        }

        /// <summary>Waits for the work the tree hands to the thread pool (opening, refresh).</summary>
        protected async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition(), "the tree's background work did not finish; logged:" + Environment.NewLine + string.Join(Environment.NewLine, Logger.Messages));
        }
    }
}
