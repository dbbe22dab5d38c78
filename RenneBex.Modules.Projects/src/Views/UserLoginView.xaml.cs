/*
 * Code-behind for the login view. It fills the role combo box with a placeholder and two roles,
 * focuses the user-name box once the view has loaded, and copies each role the user picks into the
 * view model's Role.
 */
using Infragistics.Windows.Editors;
using RenneBex.Infrastructure;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RenneBex.Modules.Projects.Views
{
    /// <summary>
    /// Interaction logic for UserLoginView.xaml
    /// </summary>
    public partial class UserLoginView : RenneBex.Infrastructure.ViewBase
    {
        public UserLoginView(UserLoginViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();

            // Focus is set in the Loaded handler rather than here, because an element cannot take
            // keyboard focus before it is in a loaded visual tree.
            this.Loaded += UserLoginView_Loaded;
            FillRoles();
        }

        private void UserLoginView_Loaded(object sender, RoutedEventArgs e)
        {
            txtUserName.Focus();
        }

        private void FillRoles()
        {
            List<string> lstRoles = new List<string>();

            // The placeholder text matches the default Role that the view model sets when no saved
            // configuration exists.
            lstRoles.Add("---- Select ----");
            lstRoles.Add("Organizer");
            lstRoles.Add("User");
            cbRole.ItemsSource = lstRoles;
        }

        private void cbRole_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataContext = this.DataContext as UserLoginViewModel;
            // The Role setter also makes the login command check again whether it can run.
            dataContext.Role = cbRole.SelectedValue.ToString();
        }
    }
}
