/*
 * Code-behind for the close-portfolio confirmation dialog. It hands the injected view model to
 * ViewBase and, once the view has loaded, gives keyboard focus to the yes button.
 */
using System.Windows;
using System.Windows.Controls;
using RenneBex.Infrastructure;

namespace RenneBex.Modules.Projects.Views
{
    public partial class ClosePortfolioConfirmationView : RenneBex.Infrastructure.ViewBase
    {
        public ClosePortfolioConfirmationView(ClosePortfolioConfirmationModel viewModel) : base(viewModel)
        {
            InitializeComponent();
        }

        #region /* REGION: FRAMEWORKELEMENT EVENTS */
        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            yesbutton.Focus();
        }
        #endregion /* REGION: FRAMEWORKELEMENT EVENTS */
    }
}
