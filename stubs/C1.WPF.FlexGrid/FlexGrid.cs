// Stands in for ComponentOne FlexGrid for WPF (namespace C1.WPF.FlexGrid, which the dashboard variants import
// and use nothing of): the grid type alone, compile-only.
using System.Windows.Controls;

namespace C1.WPF.FlexGrid
{
    public class C1FlexGrid : Control { }
}
