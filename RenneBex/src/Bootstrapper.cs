/*
 * Sets up the Prism shell on a Unity container. It registers a shared Enterprise Library logger
 * and two dialog services, lists the Projects, Activities and Dashboard modules, and adds
 * Infragistics ribbon and outlook-bar region adapters and behaviors. It then shows the shell
 * window, maximized, and brings a Login dialog forward once the window renders. Prism's Run calls
 * CreateLogger before the container exists, so the logger is kept in a field that
 * ConfigureContainer registers later. Run also calls ConfigureContainer before the region adapter
 * mappings, which resolve their adapters from the container.
 */
namespace RenneBex
{
    using System.Windows;
    using Infragistics.Windows.OutlookBar;
    using Infrastructure;
    using Infrastructure.Dialogs;
    using Infrastructure.Prism;
    using Microsoft.Practices.Unity;
    using Prism.Logging;
    using Prism.Modularity;
    using Prism.Regions;
    using Prism.Unity;
    using Modules.Projects;
    using Modules.Activities;
    using Modules.Dashboard;

    /// <summary>
    ///     Bootstrapper definition for initiating the shell
    /// </summary>
    public class Bootstrapper : UnityBootstrapper
    {

        /// <summary>
        /// Built when the Bootstrapper is constructed, so it already exists when Run asks
        /// CreateLogger for it before any container has been created.
        /// </summary>
        private readonly EnterpriseLibraryLoggerAdapter _logger = new EnterpriseLibraryLoggerAdapter();
        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            // Registering this same instance makes every ILoggerFacade resolved from the container
            // the same object that CreateLogger returned. The two services below have no lifetime
            // manager, so Unity builds a new one on each resolve.
            Container.RegisterInstance<ILoggerFacade>(_logger);
            Container.RegisterType<IDialogService, DialogService>();
            Container.RegisterType<IMessageBoxService, MessageBoxService>();
        }

        /// <summary>
        ///     Creates the logger
        /// </summary>
        protected override ILoggerFacade CreateLogger()
        {
            return _logger;
        }

        /// <summary>
        ///     Creates the shell
        /// </summary>
        protected override DependencyObject CreateShell()
        {
            return Container.Resolve<Shell>();
        }

        /// <summary>
        ///     Initialize the shell
        /// </summary>
        protected override void InitializeShell()
        {
            base.InitializeShell();

            Application.Current.MainWindow = (Shell)Shell;

            // The handler is attached before Show so the first render is not missed. It runs on
            // each ContentRendered: it maximizes the window and focuses the first open window
            // whose exact type is RibbonLessDialog and whose Title is Login.
            Application.Current.MainWindow.ContentRendered += (s, a) =>
            {
                StateManager.IsBusy = true;
                Application.Current.MainWindow.WindowState = WindowState.Maximized;
                WindowCollection wdData = Application.Current.Windows;
                foreach (var item in wdData)
                {
                    // Comparing with GetType skips classes derived from RibbonLessDialog.
                    if (item.GetType() == typeof(RibbonLessDialog))
                    {
                        var rd = item as RibbonLessDialog;
                        if (rd != null && rd.Title == "Login")
                        {
                            rd.ShowActivated = true;
                            rd.Focus();
                            break;
                        }
                    }
                }
            };

            Application.Current.MainWindow.Show();
        }
        /// <summary>
        ///     Creates a module catalog
        /// </summary>
        protected override IModuleCatalog CreateModuleCatalog()
        {
            ModuleCatalog moduleCatalog = new ModuleCatalog();

            moduleCatalog.AddModule(typeof(ProjectsModule));
            moduleCatalog.AddModule(typeof(ActivitiesModule));
            moduleCatalog.AddModule(typeof(DashboardModule));

            return moduleCatalog;
        }

        protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            RegionAdapterMappings mappings = base.ConfigureRegionAdapterMappings();
            mappings.RegisterMapping(typeof(XamOutlookBar), Container.Resolve<XamOutlookBarRegionAdapter>());
            mappings.RegisterMapping(typeof(Infragistics.Windows.Ribbon.XamRibbon), Container.Resolve<XamRibbonRegionAdapter>());
            return mappings;
        }

        protected override IRegionBehaviorFactory ConfigureDefaultRegionBehaviors()
        {
            IRegionBehaviorFactory defaultRegionBehaviors = base.ConfigureDefaultRegionBehaviors();
            // AddIfMissing leaves any behavior already registered under the same key in place
            // instead of replacing it.
            defaultRegionBehaviors.AddIfMissing("XamRibbonRegionBehavior", typeof(XamRibbonRegionBehavior));
            defaultRegionBehaviors.AddIfMissing("RegionManagerAwareBehavior", typeof(RegionManagerAwareBehavior));
            return defaultRegionBehaviors;
        }
    }

    /// <summary>
    ///     Defines a basic adapter for writting to an Enterprise Library Logger.
    /// </summary>
    public class EnterpriseLibraryLoggerAdapter : ILoggerFacade
    {
        public EnterpriseLibraryLoggerAdapter()
        {
            var logWriterFactory = new Microsoft.Practices.EnterpriseLibrary.Logging.LogWriterFactory();

            Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter logWriter = logWriterFactory.Create();

            // Makes the writer built from configuration the static Logger's writer. Passing true
            // makes the call throw if a writer is already set, so creating a second adapter in the
            // same process fails here.
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.SetLogWriter(logWriter, true);
        }

        /// <summary>
        ///     Writes a message using the Enterprise Library Logger
        /// </summary>
        public void Log(string message, Category category, Priority priority)
        {
            //Write to Enterprise Logger
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message,
                category.ToString(),
                (int)priority);
        }
    }
}
