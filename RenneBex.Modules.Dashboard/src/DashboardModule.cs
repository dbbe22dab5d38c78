/*
 * Prism module that registers the docking dashboard view for navigation and places the dashboard
 * menu group in the Outlook bar region.
 */
using Microsoft.Practices.Unity;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Prism;
using RenneBex.Modules.Dashboard.Menus;
using RenneBex.Modules.Dashboard.Views;
using Prism.Logging;
using Prism.Regions;
using System;

namespace RenneBex.Modules.Dashboard
{
    public class DashboardModule : ModuleBase
    {
        public ILoggerFacade _logger { get; set; }

        public DashboardModule(IUnityContainer container, IRegionManager regionManager, ILoggerFacade logger)
            : base(container, regionManager, logger)
        {
            _logger = logger;
        }

        protected override void RegisterTypes()
        {
            try
            {
                // The registered name must match DashboardGroup.DefaultNavigationPath, or
                // navigation from the group finds no view.
                Container.RegisterTypeForNavigation<InfraDockingDashboard>("InfraDockingDashboard");
            }
            catch (Exception ex)
            {
                // The failure is only logged and not rethrown, so module initialization continues
                // without the navigation target.
                _logger.Log("Inside RegisterTypes Dashboard Module : " + Environment.NewLine +
                    ex.ToString() + Environment.NewLine + "StackTrace : " +
                    ex.StackTrace + Environment.NewLine + "InnerException : " +
                    ex.InnerException, Category.Exception, Priority.High);
            }
        }

        protected override void ResolveOutlookGroup()
        {
            // Resolving through the container builds the group with its injected view model and
            // event aggregator, which wires the group's event subscriptions.
            RegionManager.Regions[RegionNames.OutlookBarGroupRegion].Add(
                    Container.Resolve<DashboardGroup>());
        }
    }
}
