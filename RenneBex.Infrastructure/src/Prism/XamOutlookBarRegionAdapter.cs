/*
 * Lets a Prism region drive a XamOutlookBar. CreateRegion supplies an AllActiveRegion, and Adapt
 * subscribes to that region's active views so that each added view is appended to the bar's groups
 * and each removed view is taken out of them. The views must be OutlookBarGroup instances, because
 * both foreach loops cast every item and any other type throws inside the handler. The bar's
 * selected group is set by this code only when an added group lands first in the collection.
 */
using System.Collections.Specialized;
using System.Windows;
using Infragistics.Windows.OutlookBar;
using Prism.Regions;

namespace RenneBex.Infrastructure.Prism
{
    public class XamOutlookBarRegionAdapter : RegionAdapterBase<XamOutlookBar>
    {
        #region Constructors

        public XamOutlookBarRegionAdapter(IRegionBehaviorFactory factory) : base(factory)
        {

        }
        #endregion

        #region Overrides of RegionAdapterBase<XamOutlookBar>

        /// <summary>
        /// Only the subscription happens here, so the bar receives views through later Add and
        /// Remove notifications; a view that was already active before this call is not added by
        /// this code.
        /// </summary>
        protected override void Adapt(IRegion region, XamOutlookBar regionTarget)
        {
            // Whenever the active views collection has been modified
            ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += delegate(object sender, NotifyCollectionChangedEventArgs e)
                                                                                  {
                                                                                      // Only Add and Remove are handled; Replace, Move and
                                                                                      // Reset notifications leave the bar's groups as they
                                                                                      // are.
                                                                                      switch (e.Action)
                                                                                      {
                                                                                              // If a view has been added
                                                                                          case NotifyCollectionChangedAction.Add:
                                                                                              // Groups[0] == v holds only when v ends up at index
                                                                                              // 0, for example the first group added to an empty
                                                                                              // bar; a second group added later fails the check,
                                                                                              // so the current selection stays.
                                                                                              foreach (OutlookBarGroup v in e.NewItems)
                                                                                              {
                                                                                                  // Add the view to the outlook bar groups
                                                                                                  regionTarget.Groups.Add(v);

                                                                                                  // If that was the first item added, then set it to the selected bar
                                                                                                  if (regionTarget.Groups[0] == v)
                                                                                                      regionTarget.SelectedGroup = v;
                                                                                              }
                                                                                              break;
                                                                                              // If a view has been removed
                                                                                          case NotifyCollectionChangedAction.Remove:
                                                                                              foreach (OutlookBarGroup v in e.OldItems)
                                                                                              {
                                                                                                  // remove the outlook bar group
                                                                                                  regionTarget.Groups.Remove(v);
                                                                                              }
                                                                                              break;
                                                                                      }
                                                                                  };
        }
        #endregion

        /// <summary>
        /// An AllActiveRegion treats every added view as active, so each view added to the region
        /// raises an Add on ActiveViews and reaches the handler in Adapt.
        /// </summary>
        protected override IRegion CreateRegion()
        {
            // Return a region that only displays Active Views
            return new AllActiveRegion();
        }
    }
}
