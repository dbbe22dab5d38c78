// Stands in for Prism 6 Prism.Unity (Prism.Unity.Wpf): UnityBootstrapper, and its RegisterTypeForNavigation extension,
// declared in Microsoft.Practices.Unity where the calling modules find it.
using System;
using System.Diagnostics;
using System.Windows;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;

namespace Prism.Unity
{
    /// <summary>Run() goes in Prism 6's order: logger, module catalogue, container, region adapter mappings, default
    /// region behaviours, shell (given the region manager, then initialised), then the catalogue's modules, each
    /// created by the container and initialised in catalogue order.</summary>
    public abstract class UnityBootstrapper
    {
        protected ILoggerFacade Logger { get; set; }
        protected IModuleCatalog ModuleCatalog { get; set; }
        protected IUnityContainer Container { get; set; }
        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            Logger = CreateLogger();
            ModuleCatalog = CreateModuleCatalog();
            Container = CreateContainer();
            ConfigureContainer();
            ConfigureRegionAdapterMappings();
            ConfigureDefaultRegionBehaviors();
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.Resolve<IRegionManager>());
                InitializeShell();
            }
            InitializeModules();
        }

        protected virtual ILoggerFacade CreateLogger()
        {
            return new TraceLogger();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        /// <summary>Registers the logger, the catalogue and Prism's services, each a single instance.</summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<ILoggerFacade>(Logger);
            Container.RegisterInstance<IModuleCatalog>(ModuleCatalog);
            Container.RegisterType(typeof(IEventAggregator), typeof(EventAggregator), null, true);
            Container.RegisterType(typeof(IRegionManager), typeof(RegionManager), null, true);
            Container.RegisterType(typeof(RegionAdapterMappings), typeof(RegionAdapterMappings), null, true);
            Container.RegisterType(typeof(IRegionBehaviorFactory), typeof(RegionBehaviorFactory), null, true);
        }

        /// <summary>Maps every element without a more specific adapter to the Content-setting adapter.</summary>
        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = Container.Resolve<RegionAdapterMappings>();
            mappings.RegisterMapping(typeof(DependencyObject), Container.Resolve<ContentControlRegionAdapter>());
            return mappings;
        }

        protected virtual IRegionBehaviorFactory ConfigureDefaultRegionBehaviors()
        {
            return Container.Resolve<IRegionBehaviorFactory>();
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            foreach (Type moduleType in ModuleCatalog.Modules)
                ((IModule)Container.Resolve(moduleType, null)).Initialize();
        }

        private sealed class TraceLogger : ILoggerFacade
        {
            public void Log(string message, Category category, Priority priority)
            {
                Trace.WriteLine(string.Format("{0}: {1}. Priority: {2}.", category, message, priority));
            }
        }
    }
}

namespace Microsoft.Practices.Unity
{
    public static class PrismUnityExtensions
    {
        /// <summary>Registers TView under the name that RequestNavigate uses to resolve it.</summary>
        public static IUnityContainer RegisterTypeForNavigation<TView>(this IUnityContainer container, string name)
        {
            return container.RegisterType(typeof(object), typeof(TView), name, false);
        }
    }
}
