namespace RenneBex.Modules.Projects.Ribbons
{
    /// <summary>
    /// The projects ribbon tab; ProjectsView names it in its RibbonTab attribute and the ribbon
    /// behaviour sets its view model to the view's ProjectsViewModel.
    /// </summary>
    public partial class HomeTab : RenneBex.Infrastructure.RibbonTabItem
    {
        public HomeTab()
        {
            InitializeComponent();
        }
    }
}
