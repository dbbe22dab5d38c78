namespace RenneBex.Infrastructure
{
    /// <summary>
    /// IRibbonTabItem
    /// </summary>
    public interface IRibbonTabItem
    {
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        IViewModel ViewModel { get; set; }
       
        /// <summary>
        /// Selection state of the tab, which is bound to the ribbon and paired with its view model.
        /// </summary>
        bool IsSelected { get; set; }
    }
}
