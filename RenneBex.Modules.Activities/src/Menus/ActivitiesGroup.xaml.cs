using System;
using System.Windows.Threading;
using Infragistics.Windows.OutlookBar;
using Prism.Events;
using RenneBex.Infrastructure;

namespace RenneBex.Modules.Activities.Menus
{
    /// <summary>
    /// The Activities group of the Outlook bar; selecting it navigates the content region to the
    /// Gantt view. Built with the module, before the Gantt view exists, so it hands the items that
    /// the projects tree opens (LoadActivitiesEvent) on to the view model of that view.
    /// </summary>
    public partial class ActivitiesGroup : OutlookBarGroup, IOutlookBarGroup
    {
        private IEventAggregator _eventAggregator;

        public ActivitiesGroup(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            _eventAggregator = eventAggregator;
            _eventAggregator.GetEvent<LoadActivitiesEvent>().Subscribe(LoadActivities);
            _eventAggregator.GetEvent<DeleteNodesUnderOpenNavItemEvent>().Subscribe(ClearActivities);
        }

        public string DefaultNavigationPath
        {
            get { return "ActivitiesView"; }
        }

        /// <summary>
        /// The Shell answers the same event by selecting this group, which navigates to the Gantt
        /// view; queued behind that (Background is below the Shell's Normal priority), the item
        /// reaches the view model the navigation has built.
        /// </summary>
        private void LoadActivities(NavigationItem item)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                _eventAggregator.GetEvent<GetActivityGanttDataSourceEvent>().Publish(item)));
        }

        /// <summary>
        /// Closing everything under Open leaves nothing to show in the Gantt.
        /// </summary>
        private void ClearActivities(string obj)
        {
            _eventAggregator.GetEvent<ClearActivityGanttDataEvent>().Publish(true);
        }
    }
}
