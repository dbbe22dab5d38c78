/*
 * Prism region behavior that, once attached, watches the region's Views collection. Each added
 * view gets Region.RegionManager and each removed view gets null. Both the view itself and, for a
 * FrameworkElement, its DataContext are set when they implement IRegionManagerAware.
 */
using System.Collections.Specialized;
using System.Windows;
using Prism.Regions;

namespace RenneBex.Infrastructure.Prism
{
    /// <summary>
    /// Hands the region's manager to each view added to the region, and to the view's DataContext,
    /// where they implement IRegionManagerAware; a removed view gets null back.
    /// </summary>
    public class RegionManagerAwareBehavior : RegionBehavior
    {
        public const string BehaviorKey = "RegionManagerAwareBehavior";

        /// <summary>
        /// Only changes made after this subscription are seen, so views already present at attach
        /// time are not visited here.
        /// </summary>
        protected override void OnAttach()
        {
            Region.Views.CollectionChanged += Views_CollectionChanged;
        }

        private void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Replace, Move and Reset actions match neither branch and change nothing.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                    SetRegionManager(item, Region.RegionManager);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                    SetRegionManager(item, null);
            }
        }

        private static void SetRegionManager(object view, IRegionManager regionManager)
        {
            var aware = view as IRegionManagerAware;
            if (aware != null)
                aware.RegionManager = regionManager;

            var element = view as FrameworkElement;
            // A view that is not a FrameworkElement has no DataContext to check, so only the view
            // itself can receive the manager.
            var dataContextAware = element != null ? element.DataContext as IRegionManagerAware : null;
            if (dataContextAware != null)
                dataContextAware.RegionManager = regionManager;
        }
    }
}
