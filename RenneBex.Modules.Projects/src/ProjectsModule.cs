/*
 * Sets up the projects feature in the Prism shell. RegisterTypes puts one shared ProjectsService
 * instance and one ProjectReaderService instance into the Unity container and maps each view type
 * to a navigation name. ResolveOutlookGroup resolves ProjectsGroup from the same container and
 * adds it to the Outlook bar region. Both methods override ModuleBase and log failures instead of
 * rethrowing them.
 */
using Microsoft.Practices.Unity;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Layout;
using RenneBex.Infrastructure.Prism;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Projects.Menus;
using RenneBex.Modules.Projects.Views;
using RenneBex.Services;
using Prism.Regions;
using System;
using Prism.Logging;

namespace RenneBex.Modules.Projects
{
    public class ProjectsModule : ModuleBase
    {
        /// <summary>
        /// Kept here as well as passed to the base class, because the services created in
        /// RegisterTypes and both catch blocks log through it.
        /// </summary>
        public ILoggerFacade _logger
        {
            get;
            set;
        }
        public ProjectsModule(IUnityContainer container, IRegionManager regionManager, ILoggerFacade logger) : base(container, regionManager, logger)
        {
            _logger = logger;
        }
        protected override void RegisterTypes()
        {
            try
            {
                // RegisterInstance stores the object created here, so every resolve of
                // IProjectsService returns this same instance.
                Container.RegisterInstance<IProjectsService>(new ProjectsService(_logger));
                // Each navigation name equals the view's class name, and navigation requests by
                // string must match it exactly.
                Container.RegisterTypeForNavigation<ProjectsView>("ProjectsView");
                Container.RegisterTypeForNavigation<ColumnsView>("ColumnsView");
                Container.RegisterTypeForNavigation<ProjectConfigurationView>("ProjectConfigurationView");
                Container.RegisterTypeForNavigation<ProjectAddNewFolderView>("ProjectAddNewFolderView");
                Container.RegisterTypeForNavigation<LoadPortfolioView>("LoadPortfolioView");
                Container.RegisterTypeForNavigation<ClosePortfolioConfirmationView>("ClosePortfolioConfirmationView");
                Container.RegisterTypeForNavigation<GanttChartColumnSettingView>("GanttChartColumnSettingView");
                Container.RegisterInstance<IProjectReaderService>(new ProjectReaderService(_logger));
                Container.RegisterTypeForNavigation<GanttTimescaleUnitTypeSetting>("GanttTimescaleUnitTypeSetting");
                Container.RegisterTypeForNavigation<PrintPreviewView>("PrintPreviewView");
                Container.RegisterTypeForNavigation<LayoutSettingView>("LayoutSettingView");
                Container.RegisterTypeForNavigation<PageSetUpView>("PageSetUpView");
                Container.RegisterTypeForNavigation<ExportLayout>("ExportLayout");
                Container.RegisterTypeForNavigation<GanttFilterView>("GanttFilterView");
                Container.RegisterTypeForNavigation<NonEnterpriseLoginView>("NonEnterpriseLoginView");
                Container.RegisterTypeForNavigation<UserLoginView>("UserLoginView");
                Container.RegisterTypeForNavigation<DeleteProjectConfirmationView>("DeleteProjectConfirmationView");
                Container.RegisterTypeForNavigation<DatabaseConfigView>("DatabaseConfigView");
            }
            catch (Exception ex)
            {
                // An exception stops the remaining registrations, so views listed after the
                // failing line cannot be navigated to while the module still loads.
                _logger.Log("Inside RegisterTypes ProjectsModule : " + Environment.NewLine + ex.ToString() + Environment.NewLine + "StackTrace : " + ex.StackTrace + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
        }
        protected override void ResolveOutlookGroup()
        {
            try
            {
                // A missing OutlookBarGroupRegion or a failure resolving ProjectsGroup ends in the
                // catch and leaves the group off the bar.
                base.RegionManager.Regions[RegionNames.OutlookBarGroupRegion].Add(base.Container.Resolve<ProjectsGroup>());
            }
            catch (Exception ex)
            {
                _logger.Log("Inside ResolveOutlookGroup ProjectsModule : " + Environment.NewLine + ex.ToString() + Environment.NewLine + "StackTrace : " + ex.StackTrace + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
        }
    }
}
