namespace RenneBex.Modules.Activities.Menus
{
    /// <summary>
    /// The Activities ribbon tab; ActivitiesView names it in its RibbonTab attribute and the ribbon
    /// behaviour sets its view model to the view's ActivitiesViewModel.
    /// </summary>
    public partial class HomeTab : RenneBex.Infrastructure.RibbonTabItem
    {
        public HomeTab()
        {
            InitializeComponent();
        }
    }
}
