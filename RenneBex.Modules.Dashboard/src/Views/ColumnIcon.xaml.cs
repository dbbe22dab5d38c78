using System.Windows.Controls;

namespace RenneBex.Modules.Dashboard.Views
{
    /// <summary>
    /// Interaction logic for ColumnIcon.xaml
    /// </summary>
    public partial class ColumnIcon : UserControl
    {
        public ColumnIcon()
        {
            // Loads ColumnIcon.xaml content; named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
