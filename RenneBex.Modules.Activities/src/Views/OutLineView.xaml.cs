/*
 * Code-behind for the outline dialog. A double-click on the list applies the selected outline
 * level through the view model and closes the window hosting the list. It does nothing when no
 * data context or selection exists.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneBex.Infrastructure;

namespace RenneBex.Modules.Activities.Views
{
    public partial class OutLineView : RenneBex.Infrastructure.ViewBase
    {
        public OutLineView(OutLineViewModel viewModel)
            : base(viewModel)
        {
            InitializeComponent();
        }

        private void _outlineListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OutLineViewModel level = this.DataContext as OutLineViewModel;
            if (level == null || level.SelectedLevel == null)
            {
                return;
            }
            level.SetOutlineLevelToGantt();
            //close the dialog
            Window window = Window.GetWindow((sender as ListBox));
            window.Close();
        }
    }
}
