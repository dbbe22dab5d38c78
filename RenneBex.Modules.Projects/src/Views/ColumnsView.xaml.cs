/*
 * Code-behind that passes the injected ColumnsViewModel to ViewBase and builds the layout defined
 * in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using RenneBex.Infrastructure;
using System.Windows.Controls.Primitives;

namespace RenneBex.Modules.Projects.Views
{
    public partial class ColumnsView : RenneBex.Infrastructure.ViewBase
    {
        public ColumnsView(ColumnsViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}
