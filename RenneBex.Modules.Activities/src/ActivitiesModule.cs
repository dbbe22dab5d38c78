/*
 * Registers the activities views with the Unity container under string keys so they can be created
 * by name for navigation and modal dialogs, and adds the activities group to the Outlook bar
 * region. The registration keys are the same strings the activities view model passes to
 * DialogService.ShowModalDialog, such as "GroupBySettingView" or "OutLineView". The container,
 * region manager and logger are handed to ModuleBase, which exposes them as Container and
 * RegionManager.
 */
using Microsoft.Practices.Unity;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Layout;
using RenneBex.Infrastructure.Prism;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Menus;
using RenneBex.Modules.Activities.Views;
using Prism.Logging;
using Prism.Regions;

namespace RenneBex.Modules.Activities
{
  public class ActivitiesModule : ModuleBase
  {
    public ActivitiesModule(IUnityContainer container, IRegionManager regionManager, ILoggerFacade logger)
        : base(container, regionManager, logger)
    {
    }

    protected override void RegisterTypes()
    {
      // Renaming a key here also requires changing the matching view name string in the view
      // model's dialog calls, or that dialog no longer finds its view.
      Container.RegisterTypeForNavigation<ActivitiesView>("ActivitiesView");
      Container.RegisterTypeForNavigation<ActivityGanttColumnSettingView>("ActivityGanttColumnSettingView");
      Container.RegisterTypeForNavigation<PredecessorSuccessorColumnView>("PredecessorSuccessorColumnView");
      Container.RegisterTypeForNavigation<ResourcesColumnView>("ResourcesColumnView");
      Container.RegisterTypeForNavigation<GanttTimescaleUnitTypeSetting>("GanttTimescaleUnitTypeSetting");
      Container.RegisterTypeForNavigation<GroupBySettingView>("GroupBySettingView");
      Container.RegisterTypeForNavigation<LayoutSettingView>("LayoutSettingView");
      Container.RegisterTypeForNavigation<OutLineView>("OutLineView");

      Container.RegisterTypeForNavigation<ExportLayout>("ExportLayout");
      Container.RegisterTypeForNavigation<ActivityUpdateNoteView>("ActivityUpdateNoteView");

      Container.RegisterTypeForNavigation<ActivityGanttFilterView>("ActivityGanttFilterView");
        }

    protected override void ResolveOutlookGroup()
    {
      // The group is resolved through the container so its constructor dependencies are injected,
      // then added to the shared Outlook bar region, which must already be present in
      // RegionManager.Regions under RegionNames.OutlookBarGroupRegion.
      RegionManager.Regions[RegionNames.OutlookBarGroupRegion].Add(Container.Resolve<ActivitiesGroup>());
    }
  }
}
