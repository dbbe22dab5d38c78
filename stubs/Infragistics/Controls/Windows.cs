// Stand-in for the general Infragistics WPF pieces (Infragistics.Windows.Controls tab control, xmlns
// http://infragistics.com/Windows; Infragistics.Windows.Utilities; Infragistics.Windows.Editors.XamCheckEditor).
// Compile-only controls on the plain WPF bases; Utilities.GetDescendantFromType really walks the visual tree.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://infragistics.com/Windows", "Infragistics.Windows.Controls")]

namespace Infragistics.Windows.Controls
{
    public class XamTabControl : TabControl { }
    public class TabItemEx : TabItem { }
}

namespace Infragistics.Windows.Editors
{
    public class XamCheckEditor : CheckBox { }
}

namespace Infragistics.Windows
{
    public static class Utilities
    {
        /// <summary>
        /// The first descendant (breadth first, in the visual tree) of exactly the given type, or
        /// also of a derived type when allowSubclass is true; null when there is none.
        /// </summary>
        public static DependencyObject GetDescendantFromType(DependencyObject parent, Type type, bool allowSubclass)
        {
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                int n = current is Visual || current is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(current) : 0;
                for (int i = 0; i < n; i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    if (child.GetType() == type || (allowSubclass && type.IsInstanceOfType(child))) return child;
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
