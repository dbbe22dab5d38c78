/*
 * Base for Prism view models that take part in region navigation. By default they accept every
 * request, every instance is a navigation target, and they ignore arrival and departure.
 */
using Prism.Regions;
using System;

namespace RenneBex.Infrastructure
{
    public class NavigationAwareViewModelBase : ViewModelBase, IConfirmNavigationRequest, INavigationAware
    {
        public virtual void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            // Continuing with true lets navigation away always proceed unless a subclass overrides
            // this.
            continuationCallback(true);
        }
        /// <summary>
        /// Returning true lets Prism reuse this instance for any request.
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
