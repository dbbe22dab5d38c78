/*
 * Sets the first keyboard focus in the login dialog after it loads, based on the user name held by
 * its NonEnterpriseLoginViewModel.
 */
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Services;
using System.Windows;
using System.Windows.Controls;
namespace RenneBex.Modules.Projects.Views
{
    /// <summary>
    /// Interaction logic for NonEnterpriseLoginView.xaml
    /// </summary>
    public partial class NonEnterpriseLoginView : RenneBex.Infrastructure.ViewBase
    {
        public NonEnterpriseLoginView(NonEnterpriseLoginViewModel viewModel)
            :base(viewModel)
        {
            this.InitializeComponent();
            this.Loaded += UserLoginView_Loaded;
        }

        /// <summary>
        /// Handling Loaded means the controls can take focus. A user name already filled in, such
        /// as the trial name set by the view model's constructor, sends focus to the login button;
        /// otherwise focus goes to the user name box.
        /// </summary>
        void UserLoginView_Loaded(object sender, RoutedEventArgs e)
        {
            NonEnterpriseLoginViewModel viewModel = base.DataContext as NonEnterpriseLoginViewModel;
            if (!string.IsNullOrEmpty(viewModel.UserName))
            {
                loginBtn.Focus();
            }
            else
            {
                txtUserName.Focus();
            }
        }
    }
}
