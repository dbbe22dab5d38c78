// Stands in for LogicNP's ShComboBox WPF control (the shell path combo box), compile-only: it lists nothing;
// the settings the code makes are kept.
using System.Windows.Controls;
using LogicNP.FolderViewControl;

namespace LogicNP.ShComboBoxControl
{
    public class ShComboBoxWPF : Control
    {
        public FolderViewWPF FolderView { get; set; }
        public bool ShowFile { get; set; }
        public void SetPath(string path) { }
    }
}
