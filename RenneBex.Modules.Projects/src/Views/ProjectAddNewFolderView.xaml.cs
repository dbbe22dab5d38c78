/*
 * Sets focus in the folder-name dialog: the name box when the view loads, and the OK button when
 * Return is released in that box.
 */
using RenneBex.Infrastructure;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenneBex.Modules.Projects.Views
{
    /// <summary>
    /// Interaction logic for ProjectAddNewFolderView.xaml
    /// </summary>
    public partial class ProjectAddNewFolderView : RenneBex.Infrastructure.ViewBase
    {
        public ProjectAddNewFolderView(ProjectAddNewFolderViewModel viewModel)
            : base(viewModel)
        {
            this.InitializeComponent();
        }

        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            NewFolderNameTextBox.Focus();
        }

        /// <summary>
        /// Return only moves focus to OK; the user still has to press OK to run the command.
        /// </summary>
        private void NewFolderNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                okbutton.Focus();
            }
        }
    }
}
