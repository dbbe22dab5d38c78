using System.Collections.Generic;

namespace RenneBex.Infrastructure
{
    /// <summary>
    /// IViewBase
    /// </summary>
    public interface IViewBase  
    {
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        IViewModel ViewModel { get; set; }

        /// <summary>
        /// Gets the ribbon tabs.
        /// </summary>
        IList<IRibbonTabItem> RibbonTabs { get; }
    }
}
