using System.Windows.Controls;

namespace RenneBex.Modules.Dashboard.Views
{
    /// <summary>
    /// Interaction logic for AreaIcon.xaml
    /// </summary>
    public partial class AreaIcon : UserControl
    {
        public AreaIcon()
        {
            // Loads the shapes defined in AreaIcon.xaml; without this call the icon renders empty.
            InitializeComponent();
        }
    }
}
