// Stands in for ComponentOne's C1.WPF.C1Window (assembly C1.WPF.4), compile-only: no window is shown;
// Header and ModalBackground are kept, CenterOnScreen and ShowModal do nothing.
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF
{
    public class C1Window : ContentControl
    {
        public object Header { get; set; }
        public Brush ModalBackground { get; set; }
        public void CenterOnScreen() { }
        public void ShowModal() { }
    }
}
