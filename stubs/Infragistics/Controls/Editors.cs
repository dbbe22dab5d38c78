// Stand-in for Infragistics WPF editors (Infragistics.Controls.Editors: XamComboEditor, XamDateNavigator,
// XamRichTextEditor) and the busy indicator (Infragistics.Controls.Interactions), xmlns
// http://schemas.infragistics.com/xaml. Compile-only controls on plain WPF bases; the combo editor keeps its
// items (from ItemsSource), SelectedItem, SelectedIndex and SelectedValue consistent and raises SelectionChanged.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Editors")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Interactions")]

namespace Infragistics.Controls.Editors
{
    public class ComboEditorItem
    {
        public ComboEditorItem(object data) { Data = data; }
        public object Data { get; }
    }

    public class ComboEditorItemControl : ContentControl { }

    public class ComboEditorItemCollection<T> : ObservableCollection<T> where T : ComboEditorItem
    {
        public T CreateItem(object data) => (T)new ComboEditorItem(data);
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public ObservableCollection<object> AddedItems { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> RemovedItems { get; } = new ObservableCollection<object>();
    }

    public abstract class ComboEditorBase<T, TControl> : Control where T : ComboEditorItem where TControl : FrameworkElement
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
            typeof(IEnumerable), typeof(ComboEditorBase<T, TControl>), new PropertyMetadata(null, (d, e) => ((ComboEditorBase<T, TControl>)d).OnItemsSourceChanged()));
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register("SelectedValue",
            typeof(object), typeof(ComboEditorBase<T, TControl>), new PropertyMetadata(null, (d, e) => ((ComboEditorBase<T, TControl>)d).OnSelectedValueChanged()));
        private object _selectedItem;
        private bool _selecting;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public ComboEditorItemCollection<T> Items { get; } = new ComboEditorItemCollection<T>();
        /// <summary>
        /// Stored but never read here, while the real editor shows each item by this path.
        /// </summary>
        public string DisplayMemberPath { get; set; }
        public string SelectedValuePath { get; set; }
        /// <summary>
        /// Only stored; setting it opens no drop-down, unlike the real editor.
        /// </summary>
        public bool IsDropDownOpen { get; set; }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object SelectedItem { get => _selectedItem; set => Select(value); }

        public int SelectedIndex
        {
            get => Items.Select(i => i.Data).ToList().IndexOf(_selectedItem);
            set => Select(value >= 0 && value < Items.Count ? Items[value].Data : null);
        }

        private object ValueOf(object item) =>
            item == null || string.IsNullOrEmpty(SelectedValuePath) ? item : item.GetType().GetProperty(SelectedValuePath)?.GetValue(item);

        private void OnItemsSourceChanged()
        {
            Items.Clear();
            foreach (var data in ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>()) Items.Add(Items.CreateItem(data));
            Select(Items.Select(i => i.Data).FirstOrDefault(d => Equals(ValueOf(d), SelectedValue)));
        }

        private void OnSelectedValueChanged()
        {
            if (!_selecting) Select(Items.Select(i => i.Data).FirstOrDefault(d => Equals(ValueOf(d), SelectedValue)));
        }

        private void Select(object item)
        {
            if (Equals(item, _selectedItem)) return;
            var args = new SelectionChangedEventArgs();
            if (_selectedItem != null) args.RemovedItems.Add(_selectedItem);
            if (item != null) args.AddedItems.Add(item);
            _selectedItem = item;
            _selecting = true;
            SelectedValue = ValueOf(item);
            _selecting = false;
            SelectionChanged?.Invoke(this, args);
        }
    }

    public class XamComboEditor : ComboEditorBase<ComboEditorItem, ComboEditorItemControl> { }

    public class SelectedDatesChangedEventArgs : EventArgs { }

    public class XamDateNavigator : Control
    {
        public ObservableCollection<DateTime> SelectedDates { get; } = new ObservableCollection<DateTime>();
        public event EventHandler<SelectedDatesChangedEventArgs> SelectedDatesChanged;
        public XamDateNavigator() { SelectedDates.CollectionChanged += (s, e) => SelectedDatesChanged?.Invoke(this, new SelectedDatesChangedEventArgs()); }
    }

    /// <summary>
    /// An empty control with no document and no editing, unlike the real rich text editor.
    /// </summary>
    public class XamRichTextEditor : Control { }
}

namespace Infragistics.Controls.Interactions
{
    /// <summary>
    /// Only holds IsBusy and BusyContent; nothing covers the content while busy, unlike the real
    /// indicator.
    /// </summary>
    public class XamBusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(XamBusyIndicator));
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public object BusyContent { get; set; }
    }
}
