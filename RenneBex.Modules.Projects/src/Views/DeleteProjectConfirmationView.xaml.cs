/*
 * Code-behind for the delete-project confirmation view: it hands its view model to ViewBase and
 * focuses the yes button when loaded.
 */
using Infragistics.Windows.Editors;
using RenneBex.Business;
using System.Windows;

namespace RenneBex.Modules.Projects.Views
{
    public partial class DeleteProjectConfirmationView : RenneBex.Infrastructure.ViewBase
    {
        public DeleteProjectConfirmationView(DeleteProjectConfirmationViewModel viewModel)
            : base(viewModel)
        {
            InitializeComponent();
        }

        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts keyboard focus on the yes button as soon as the view appears.
            this.yesbutton.Focus();
        }
    }
}
