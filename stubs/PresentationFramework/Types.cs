// Stands in for WPF's PresentationFramework under Mono, where WPF does not exist, for the test run only:
// the types named by the fields and calls of the classes the tests load, as empty classes, so that those
// classes load. Nothing of WPF runs: no window, control or template is ever made.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class DataTemplate { }
    public class Window { }
}

namespace System.Windows.Controls
{
    public class Button { }
    public class ScrollViewer { }
    public class StackPanel { }
    public class TextBlock { }
    public class TextBox { }
}

namespace System.Windows.Documents
{
    public class Hyperlink { }
}
