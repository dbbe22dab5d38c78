// Stand-in for the Infragistics WPF Ribbon (Infragistics.Windows.Ribbon, xmlns http://infragistics.com/Ribbon),
// compile-only: each type derives from the plain WPF base the code expects. Collections the code reads back
// (Tabs, RibbonGroups, Items) hold their items; the look of a real ribbon is not reproduced. The ribbon, the status
// bar and the application menu are logical children of their holders, so they inherit the window's DataContext and
// region lookups find the window's region manager.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/Ribbon", "Infragistics.Windows.Ribbon")]

namespace Infragistics.Windows.Ribbon
{
    /// <summary>The window of the shell and of the dialogs; a plain WPF window here.</summary>
    public class XamRibbonWindow : Window { }

    /// <summary>Hosts the ribbon, the window content and the status bar.</summary>
    public class RibbonWindowContentHost : ContentControl
    {
        private XamRibbon _ribbon;
        private object _statusBar;

        public XamRibbon Ribbon { get => _ribbon; set { RemoveLogicalChild(_ribbon); _ribbon = value; AddLogicalChild(value); } }
        public object StatusBar { get => _statusBar; set { RemoveLogicalChild(_statusBar); _statusBar = value; AddLogicalChild(value); } }

        protected override IEnumerator LogicalChildren => Logical.Children(base.LogicalChildren, _ribbon, _statusBar);
    }

    public class XamRibbon : Control
    {
        private ApplicationMenu2010 _applicationMenu2010;

        public RibbonTabItemCollection Tabs { get; } = new RibbonTabItemCollection();
        public ApplicationMenu2010 ApplicationMenu2010 { get => _applicationMenu2010; set { RemoveLogicalChild(_applicationMenu2010); _applicationMenu2010 = value; AddLogicalChild(value); } }

        protected override IEnumerator LogicalChildren => Logical.Children(base.LogicalChildren, _applicationMenu2010);
    }

    internal static class Logical
    {
        /// <summary>The logical children of the base class followed by the held objects that are set.</summary>
        public static IEnumerator Children(IEnumerator children, params object[] held)
        {
            var list = new ArrayList();
            while (children != null && children.MoveNext()) list.Add(children.Current);
            foreach (object item in held)
                if (item != null) list.Add(item);
            return list.GetEnumerator();
        }
    }

    public class RibbonTabItemCollection : ObservableCollection<RibbonTabItem> { }

    [ContentProperty("RibbonGroups")]
    public class RibbonTabItem : TabItem
    {
        public ObservableCollection<RibbonGroup> RibbonGroups { get; } = new ObservableCollection<RibbonGroup>();
    }

    public class RibbonGroup : ItemsControl
    {
        public string Id { get; set; }
        public string Caption { get; set; }
    }

    public class ButtonTool : Button
    {
        public string Id { get; set; }
        public string Caption { get; set; }
    }

    public class ApplicationMenu2010 : ItemsControl { }

    public class ApplicationMenu2010Item : HeaderedItemsControl
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(ApplicationMenu2010Item));
        public System.Windows.Input.ICommand Command { get => (System.Windows.Input.ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    }
}
