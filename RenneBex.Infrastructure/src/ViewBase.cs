using System.Collections.Generic;
using System.Windows.Controls;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;

namespace RenneBex.Infrastructure
{
    /// <summary>
    /// Base of the views: the view model is the DataContext, and the ribbon tabs the view brings
    /// are filled in by XamRibbonRegionBehavior when it becomes active.
    /// </summary>
    public class ViewBase : UserControl, IViewBase, INavigationAware
    {
        private readonly List<IRibbonTabItem> _ribbonTabs = new List<IRibbonTabItem>();

        public ViewBase()
        {
        }

        public ViewBase(IViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        /// <summary>
        /// The aggregator and logger are taken for the derived views' signatures; each derived view
        /// keeps its own.
        /// </summary>
        public ViewBase(IViewModel viewModel, IEventAggregator eventAggregator)
            : this(viewModel)
        {
        }

        public ViewBase(IViewModel viewModel, IEventAggregator eventAggregator, ILoggerFacade logger)
            : this(viewModel, eventAggregator)
        {
        }

        public IViewModel ViewModel
        {
            get { return DataContext as IViewModel; }
            set { DataContext = value; }
        }

        public IList<IRibbonTabItem> RibbonTabs
        {
            get { return _ribbonTabs; }
        }

        /// <summary>
        /// An existing instance is reused for every navigation to it.
        /// </summary>
        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
    }
}
