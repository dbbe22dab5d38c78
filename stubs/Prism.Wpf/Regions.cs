// Stands in for Prism 6 Prism.Regions (Prism.Wpf): regions, the region manager with its RegionName/RegionManager
// attached properties (xmlns http://prismlibrary.com/), navigation by view name with query parameters, region
// adapters and region behaviours. Plain C# except where a region is built for an element named in XAML.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Microsoft.Practices.Unity;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]

namespace Prism.Regions
{
    public interface IRegion
    {
        string Name { get; set; }
        IRegionManager RegionManager { get; set; }
        /// <summary>
        /// Views and ActiveViews are plain writable collections here; Prism exposes them as
        /// read-only IViewsCollection.
        /// </summary>
        ObservableCollection<object> Views { get; }
        ObservableCollection<object> ActiveViews { get; }
        IRegionManager Add(object view);
        void Remove(object view);
        void Activate(object view);
    }

    /// <summary>Views are shown only once activated.</summary>
    public class Region : IRegion
    {
        public string Name { get; set; }
        public IRegionManager RegionManager { get; set; }
        public ObservableCollection<object> Views { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> ActiveViews { get; } = new ObservableCollection<object>();

        public virtual IRegionManager Add(object view)
        {
            // Adding a view the region already holds adds it again here; Prism's Region throws
            // InvalidOperationException.
            Views.Add(view);
            return RegionManager;
        }

        public virtual void Activate(object view)
        {
            // A view that is not in Views is still activated here; Prism's Activate throws for a
            // view the region does not hold.
            if (!ActiveViews.Contains(view)) ActiveViews.Add(view);
        }

        public void Remove(object view)
        {
            // Removing a view the region does not hold does nothing here; Prism's Remove throws.
            ActiveViews.Remove(view);
            Views.Remove(view);
        }
    }

    /// <summary>Activating a view deactivates the one active before (ContentControl-like hosts).</summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (object old in ActiveViews.Where(v => v != view).ToList()) ActiveViews.Remove(old);
            base.Activate(view);
        }
    }

    /// <summary>Every view added is active.</summary>
    public class AllActiveRegion : Region
    {
        public override IRegionManager Add(object view)
        {
            IRegionManager result = base.Add(view);
            Activate(view);
            return result;
        }
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }
        void Add(IRegion region);
        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
        IRegionManager CreateRegionManager();
        void RequestNavigate(string regionName, string source);
    }

    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null, (d, e) => UpdateRegions()));

        // Elements named as regions in XAML whose region manager was not found yet.
        private static readonly List<DependencyObject> PendingTargets = new List<DependencyObject>();

        private readonly IUnityContainer _container;

        public RegionManager() : this(null)
        {
        }

        /// <summary>The container, injected when the manager is resolved, gives navigation its views and
        /// region creation its adapter mappings.</summary>
        public RegionManager(IUnityContainer container)
        {
            _container = container;
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; }

        public IRegionManager CreateRegionManager() => new RegionManager(_container);

        public static string GetRegionName(DependencyObject element) { return (string)element.GetValue(RegionNameProperty); }
        public static void SetRegionName(DependencyObject element, string value) { element.SetValue(RegionNameProperty, value); }
        public static IRegionManager GetRegionManager(DependencyObject element) { return (IRegionManager)element.GetValue(RegionManagerProperty); }
        public static void SetRegionManager(DependencyObject element, IRegionManager value) { element.SetValue(RegionManagerProperty, value); }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            lock (PendingTargets) PendingTargets.Add(d);
            UpdateRegions();
        }

        /// <summary>Builds the region of each element named in XAML whose region manager can now be found.</summary>
        public static void UpdateRegions()
        {
            lock (PendingTargets)
            {
                if (PendingTargets.Count > 0) CreatePendingRegions();
            }
        }

        private static void CreatePendingRegions()
        {
            foreach (DependencyObject target in PendingTargets.ToList())
            {
                RegionManager manager = null;
                for (DependencyObject e = target; e != null && manager == null; e = LogicalTreeHelper.GetParent(e))
                    manager = GetRegionManager(e) as RegionManager;
                if (manager == null) continue;
                PendingTargets.Remove(target);
                IRegionAdapter adapter = manager._container.Resolve<RegionAdapterMappings>().GetMapping(target.GetType());
                manager.Regions.Add(adapter.Initialize(target, GetRegionName(target)));
            }
        }

        /// <summary>Navigates the region to "ViewName?key=value&amp;...": asks the active views (and their data contexts)
        /// that confirm navigation, reuses a view of that name that accepts to be the target or resolves the one
        /// registered for navigation under that name, then tells the old views they were left and the new one (and
        /// its data context) that it was navigated to, with the parameters. A region that does not exist is ignored.</summary>
        public void RequestNavigate(string regionName, string source)
        {
            if (!Regions.ContainsRegionWithName(regionName)) return;
            IRegion region = Regions[regionName];
            int q = source.IndexOf('?');
            string viewName = q < 0 ? source : source.Substring(0, q);
            var context = new NavigationContext(new NavigationParameters(q < 0 ? "" : source.Substring(q)));
            List<object> active = region.ActiveViews.ToList();
            Confirm(active.SelectMany(Targets).OfType<IConfirmNavigationRequest>().ToList(), 0, context, () =>
            {
                // Views match on the type's Name only; Prism's content loader also accepts the
                // type's FullName.
                object view = region.Views.FirstOrDefault(v => v.GetType().Name == viewName
                    && Targets(v).OfType<INavigationAware>().All(n => n.IsNavigationTarget(context)));
                if (view == null)
                {
                    view = _container.Resolve(typeof(object), viewName);
                    region.Add(view);
                }
                // Here the old views get OnNavigatedFrom after the target view is found, or
                // created and added; Prism notifies them before it loads the target view.
                foreach (INavigationAware n in active.SelectMany(Targets).OfType<INavigationAware>()) n.OnNavigatedFrom(context);
                region.Activate(view);
                foreach (INavigationAware n in Targets(view).OfType<INavigationAware>()) n.OnNavigatedTo(context);
            });
        }

        private static void Confirm(List<IConfirmNavigationRequest> confirmers, int index, NavigationContext context, Action proceed)
        {
            if (index == confirmers.Count) proceed();
            else confirmers[index].ConfirmNavigationRequest(context, ok => { if (ok) Confirm(confirmers, index + 1, context, proceed); });
        }

        // A view and its DataContext (read by reflection, so plain objects work as views too).
        private static IEnumerable<object> Targets(object view)
        {
            yield return view;
            var property = view.GetType().GetProperty("DataContext");
            object dataContext = property == null ? null : property.GetValue(view, null);
            if (dataContext != null && dataContext != view) yield return dataContext;
        }

        private sealed class RegionCollection : List<IRegion>, IRegionCollection
        {
            private readonly RegionManager _owner;

            public RegionCollection(RegionManager owner) { _owner = owner; }

            public IRegion this[string regionName]
            {
                get
                {
                    if (!ContainsRegionWithName(regionName))
                        throw new KeyNotFoundException("The region manager does not contain the region " + regionName + ".");
                    return this.First(r => r.Name == regionName);
                }
            }

            public new void Add(IRegion region)
            {
                // A region with a null Name is accepted here; Prism's collection throws for it.
                if (this.Any(r => r.Name == region.Name)) throw new ArgumentException("Region " + region.Name + " already exists.");
                region.RegionManager = _owner;
                base.Add(region);
            }

            public bool ContainsRegionWithName(string regionName)
            {
                UpdateRegions();
                return this.Any(r => r.Name == regionName);
            }
        }
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);
        bool IsNavigationTarget(NavigationContext navigationContext);
        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IConfirmNavigationRequest : INavigationAware
    {
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }

    public class NavigationContext
    {
        public NavigationContext(NavigationParameters parameters) { Parameters = parameters; }

        /// <summary>
        /// Only the parameters are carried; Prism's context also gives the navigation service and
        /// the URI.
        /// </summary>
        public NavigationParameters Parameters { get; }
    }

    /// <summary>Ordered key/value pairs; ToString gives the query ("?a=1&amp;b=2") that the constructor reads back.</summary>
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        public NavigationParameters(string query)
        {
            foreach (string pair in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                Add(Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq)), eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1)));
            }
        }

        public object this[string key] => _entries.Where(e => e.Key == key).Select(e => e.Value).FirstOrDefault();

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString()
        {
            return _entries.Count == 0 ? "" : "?" + string.Join("&", _entries.Select(e =>
                Uri.EscapeDataString(e.Key) + "=" + Uri.EscapeDataString(Convert.ToString(e.Value))));
        }
    }

    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    /// <summary>Creates the region, lets the subclass tie it to the control, then attaches the default behaviours.</summary>
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        private readonly IRegionBehaviorFactory _behaviorFactory;

        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            _behaviorFactory = regionBehaviorFactory;
        }

        public IRegion Initialize(T regionTarget, string regionName)
        {
            // A null target is not refused here; Prism's Initialize throws ArgumentNullException
            // for it.
            IRegion region = CreateRegion();
            region.Name = regionName;
            Adapt(region, regionTarget);
            foreach (string key in _behaviorFactory)
            {
                // The behaviour is not added to a Behaviors collection on the region, which
                // Prism's region has and this one lacks.
                RegionBehavior behavior = _behaviorFactory.CreateFromKey(key);
                behavior.Region = region;
                behavior.Attach();
            }
            return region;
        }

        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName) => Initialize((T)regionTarget, regionName);

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    /// <summary>Default adapter: shows the region's active view in the element's Content property (ContentControl).</summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<DependencyObject>
    {
        public ContentControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, DependencyObject regionTarget)
        {
            var content = regionTarget.GetType().GetProperty("Content");
            // Any element with a Content property is taken and its content replaced; Prism's
            // adapter needs a ContentControl and throws if its Content is already set or bound.
            region.ActiveViews.CollectionChanged += (s, e) => content.SetValue(regionTarget, region.ActiveViews.FirstOrDefault(), null);
        }

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }

    /// <summary>Adapter per control type; a type without its own mapping uses its nearest base type's.</summary>
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        /// <summary>
        /// A second mapping for a type replaces the first here; Prism's RegisterMapping throws
        /// InvalidOperationException.
        /// </summary>
        public void RegisterMapping(Type controlType, IRegionAdapter adapter) => _mappings[controlType] = adapter;

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (Type t = controlType; t != null; t = t.BaseType)
                if (_mappings.ContainsKey(t)) return _mappings[t];
            throw new KeyNotFoundException("No region adapter is registered for " + controlType + ".");
        }
    }

    public abstract class RegionBehavior
    {
        public IRegion Region { get; set; }

        /// <summary>
        /// Nothing is checked here; Prism's Attach throws when Region is null, and its Region
        /// cannot be reassigned once attached.
        /// </summary>
        public void Attach() => OnAttach();

        protected abstract void OnAttach();
    }

    /// <summary>Behaviour types by key, attached to every region an adapter creates.</summary>
    public interface IRegionBehaviorFactory : IEnumerable<string>
    {
        void AddIfMissing(string behaviorKey, Type behaviorType);
        RegionBehavior CreateFromKey(string key);
    }

    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
        private readonly IUnityContainer _container;
        private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public RegionBehaviorFactory(IUnityContainer container) { _container = container; }

        public void AddIfMissing(string behaviorKey, Type behaviorType)
        {
            // Any type is accepted here; Prism throws unless the type implements IRegionBehavior.
            if (!_types.ContainsKey(behaviorKey)) _types.Add(behaviorKey, behaviorType);
        }

        /// <summary>
        /// An unknown key throws KeyNotFoundException from the dictionary; Prism throws
        /// ArgumentException.
        /// </summary>
        public RegionBehavior CreateFromKey(string key) => (RegionBehavior)_container.Resolve(_types[key], null);

        public IEnumerator<string> GetEnumerator() => _types.Keys.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
