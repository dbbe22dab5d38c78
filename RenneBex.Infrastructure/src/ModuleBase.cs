using Microsoft.Practices.Unity;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;

namespace RenneBex.Infrastructure
{
    /// <summary>
    /// Base of the modules: Initialize registers the module's types first, then adds its outlook
    /// bar group, so the group can resolve what was just registered. The logger is taken for the
    /// derived modules' signatures; each keeps its own.
    /// </summary>
    public abstract class ModuleBase : IModule
    {
        protected IUnityContainer Container { get; private set; }
        protected IRegionManager RegionManager { get; private set; }

        protected ModuleBase(IUnityContainer container, IRegionManager regionManager, ILoggerFacade logger)
        {
            Container = container;
            RegionManager = regionManager;
        }

        public void Initialize()
        {
            RegisterTypes();
            ResolveOutlookGroup();
        }

        protected abstract void RegisterTypes();

        protected abstract void ResolveOutlookGroup();
    }
}
