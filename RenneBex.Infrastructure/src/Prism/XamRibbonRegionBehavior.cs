/*
 * A region behavior that gives each newly activated view in the content region its ribbon tabs.
 * When a view implementing IViewBase becomes active and its RibbonTabs collection is empty, each
 * RibbonTabAttribute on the view's type names a tab type. That tab is created, given the view's
 * ViewModel and, where both the tab and the view support it, the view's rich text editor, and is
 * then added to the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Infragistics.Windows.Ribbon;
using Prism.Regions;

namespace RenneBex.Infrastructure.Prism
{
    public class XamRibbonRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "XamRibbonRegionBehavior";

        protected override void OnAttach()
        {
            // Regions with any other name get no handler, so this behavior has no effect there.
            if (Region.Name == RegionNames.ContentRegion)
            {
                Region.ActiveViews.CollectionChanged += ActiveViews_CollectionChanged;
            }
        }

        private void ActiveViews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    var view = item as IViewBase;

                    // If the view has defined any view attributes and has no RibbonTabs defined
                    if (view != null && view.RibbonTabs.Count <= 0)
                    {
                        // Add any new RibbonTabs to the view
                        foreach (var ribbonTab in GetCustomAttributes<RibbonTabAttribute>(item.GetType()))
                        {
                            // The attribute's Type must have a public parameterless constructor
                            // and implement IRibbonTabItem, otherwise creating the instance or the
                            // cast throws.
                            var tab = (IRibbonTabItem)Activator.CreateInstance(ribbonTab.Type);

                            // Sets the ViewModel of the RibbonTab
                            tab.ViewModel = view.ViewModel;

                            // Sets the RichTextDocument of the RibbonTab with the Views RichTextDocument
                            var richTextRibbonTab = tab as ISupportRichText;
                            var richTextView = view as ISupportRichText;
                            if (richTextRibbonTab != null && richTextView != null)
                                richTextRibbonTab.RichTextEditor = richTextView.RichTextEditor;


                            view.RibbonTabs.Add(tab);
                        }
                    }
                }
            }
        }

        private IEnumerable<T> GetCustomAttributes<T>(Type type)
        {
            // Passing true also returns attributes declared on base classes; OfType keeps only the
            // objects of type T.
            return type.GetCustomAttributes(typeof(T), true).OfType<T>();
        }


    }
}
