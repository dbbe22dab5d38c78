/*
 * Code-behind that passes the injected DatabaseConfigViewModel to ViewBase and loads the XAML
 * layout.
 */
using RenneBex.Infrastructure;

namespace RenneBex.Modules.Projects.Views
{
    public partial class DatabaseConfigView : ViewBase
    {
        public DatabaseConfigView(DatabaseConfigViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
