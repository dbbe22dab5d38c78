using Infragistics.Windows.OutlookBar;
using RenneBex.Infrastructure;

namespace RenneBex.Modules.Activities.Menus
{
    /// <summary>
    /// The Activities group of the Outlook bar; selecting it navigates the content region to the
    /// Gantt view.
    /// </summary>
    public partial class ActivitiesGroup : OutlookBarGroup, IOutlookBarGroup
    {
        public ActivitiesGroup()
        {
            InitializeComponent();
        }

        public string DefaultNavigationPath
        {
            get { return "ActivitiesView"; }
        }
    }
}
