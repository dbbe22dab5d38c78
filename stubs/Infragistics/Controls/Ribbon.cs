// Stand-in for the Infragistics WPF Ribbon (Infragistics.Windows.Ribbon, xmlns http://infragistics.com/Ribbon),
// compile-only: each type derives from the plain WPF base the code expects. Collections the code reads back
// (Tabs, RibbonGroups, Items) hold their items; the look of a real ribbon is not reproduced.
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
        public XamRibbon Ribbon { get; set; }
        public object StatusBar { get; set; }
    }

    public class XamRibbon : Control
    {
        public RibbonTabItemCollection Tabs { get; } = new RibbonTabItemCollection();
        public ApplicationMenu2010 ApplicationMenu2010 { get; set; }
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
