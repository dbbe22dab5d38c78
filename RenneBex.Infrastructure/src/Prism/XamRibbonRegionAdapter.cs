/*
 * Connects a Prism region to a XamRibbon. The region is created as an AllActiveRegion, and Adapt
 * listens to its active views, passing each added item to AddViewToRegion and each removed item to
 * RemoveViewFromRegion. Only RibbonTabItem views change the ribbon; other objects are ignored when
 * added and when removed.
 */
using System;
using System.Collections.Specialized;
using Infragistics.Windows.Ribbon;
using Prism.Regions;

namespace RenneBex.Infrastructure.Prism
{
    public class XamRibbonRegionAdapter : RegionAdapterBase<XamRibbon>
    {
        #region Constructors

        public XamRibbonRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        #endregion 

        /// <summary>
        /// Both arguments are checked before subscribing, so a null fails when the region is
        /// adapted rather than later inside the handler.
        /// </summary>
        protected override void Adapt(IRegion region, XamRibbon regionTarget)
        {
            if (region == null)
            {
                throw new ArgumentNullException("region");
            }

            if (regionTarget == null)
            {
                throw new ArgumentNullException("regionTarget");
            }

            ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += delegate(object s, NotifyCollectionChangedEventArgs args)
            {
                // Replace, Move and Reset actions fall through the switch and leave the ribbon's
                // tabs unchanged.
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (object item in args.NewItems)
                        {
                            AddViewToRegion(item, regionTarget);
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (object item in args.OldItems)
                        {
                            RemoveViewFromRegion(item, regionTarget);
                        }
                        break;
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }

        private static void AddViewToRegion(object view, XamRibbon xamRibbon)
        {
            var dockPane = view as RibbonTabItem;

            if (dockPane != null)
            {
                // TabIndex is used only to choose insert-first or append: a tab with TabIndex 0
                // goes to position 0 and is selected, while a tab with TabIndex 3, for example, is
                // appended after whatever tabs are already there.
                if (dockPane.TabIndex == 0)
                {
                    xamRibbon.Tabs.Insert(0, dockPane);
                    dockPane.IsSelected = true;
                }
                else
                {
                    xamRibbon.Tabs.Add(dockPane);
                }
            }
        }

        private static void RemoveViewFromRegion(object view, XamRibbon xamRibbon)
        {
            var dockPane = view as RibbonTabItem;

            if (dockPane != null)
            {
                xamRibbon.Tabs.Remove(dockPane);
            }
        }
    }
}
