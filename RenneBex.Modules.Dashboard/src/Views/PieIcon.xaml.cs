using System.Windows.Controls;

namespace RenneBex.Modules.Dashboard.Views
{
    /// <summary>
    /// Interaction logic for PieIcon.xaml
    /// </summary>
    public partial class PieIcon : UserControl
    {
        public PieIcon()
        {
            // Loads the XAML markup, which declares no content, so nothing renders.
            InitializeComponent();
        }
    }
}
