using System.Windows.Controls;

namespace RenneBex.Modules.Dashboard.Views
{
    /// <summary>
    /// Interaction logic for BarIcon.xaml
    /// </summary>
    public partial class BarIcon : UserControl
    {
        public BarIcon()
        {
            // Builds the visual tree from BarIcon.xaml; skipping it leaves the control blank.
            InitializeComponent();
        }
    }
}
