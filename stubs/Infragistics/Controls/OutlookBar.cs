// Stand-in for the Infragistics WPF OutlookBar (Infragistics.Windows.OutlookBar, xmlns
// http://infragistics.com/OutlookBar), compile-only. Groups, SelectedGroup and IsSelected hold their values:
// selecting a group (either way) updates the other side and raises SelectedGroupChanged.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/OutlookBar", "Infragistics.Windows.OutlookBar")]

namespace Infragistics.Windows.OutlookBar
{
    public class XamOutlookBar : Control
    {
        public static readonly object NavigationPaneToggleButtonStyleKey = new object();
        private OutlookBarGroup _selected;

        public XamOutlookBar() { Groups = new OutlookBarGroupCollection(this); }

        public OutlookBarGroupCollection Groups { get; }
        public bool IsMinimized { get; set; }
        public Style NavigationPaneOptionsControlStyle { get; set; }
        public event RoutedEventHandler SelectedGroupChanged;

        public OutlookBarGroup SelectedGroup
        {
            get => _selected;
            set
            {
                if (_selected == value) return;
                var old = _selected;
                _selected = value;
                if (old != null) old.IsSelected = false;
                if (value != null) value.IsSelected = true;
                SelectedGroupChanged?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    public class OutlookBarGroupCollection : ObservableCollection<OutlookBarGroup>
    {
        private readonly XamOutlookBar _owner;
        internal OutlookBarGroupCollection(XamOutlookBar owner) { _owner = owner; }
        protected override void InsertItem(int index, OutlookBarGroup item) { base.InsertItem(index, item); item.Owner = _owner; }
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (_owner.SelectedGroup == item) _owner.SelectedGroup = null;
            item.Owner = null;
        }
    }

    public class OutlookBarGroup : HeaderedContentControl
    {
        private bool _isSelected;
        internal XamOutlookBar Owner;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                if (Owner == null) return;
                if (value) Owner.SelectedGroup = this;
                else if (Owner.SelectedGroup == this) Owner.SelectedGroup = null;
            }
        }
    }

    public class NavigationPaneOptionsControl : Control { }
}
