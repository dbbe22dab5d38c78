// Stand-in for the Infragistics WPF XamGrid (Infragistics.Controls.Grids and .Primitives, xmlns
// http://schemas.infragistics.com/xaml) and the core filter types (Infragistics.ComparisonCondition, ...).
// Compile-only control on the plain WPF base. Rows are built from ItemsSource (Rows.Remove takes the item out
// of the source list); columns, filters, selections, group-by columns and the header cell style hold what the
// code puts in; the grid itself does not filter, group or draw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Infragistics.Controls.Grids.Primitives;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Grids")]

namespace Infragistics
{
    public enum ComparisonOperator { NotEquals, Contains, InOperand }

    public interface IFilterCondition { }

    public interface IRecordFilter
    {
        string FieldName { get; }
    }

    public class ComparisonCondition : IFilterCondition
    {
        public ComparisonOperator Operator { get; set; }
        public object FilterValue { get; set; }
    }
}

namespace Infragistics.Controls.Grids
{
    public enum FilterUIType { None, FilterMenu }
    public enum RowType { DataRow, GroupByRow }
    public enum CellSelectionAction { None, SelectCell, SelectRow }
    public enum SelectionType { None, Single, Multiple }
    public enum ColumnScrollBarVisibilityMode { None, Show }

    public class XamGrid : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(XamGrid), new PropertyMetadata(null, (d, e) => ((XamGrid)d).Rows.Source = (IEnumerable)e.NewValue));

        public static readonly DependencyProperty HeaderStyleProperty = DependencyProperty.Register(
            "HeaderStyle", typeof(Style), typeof(XamGrid), new PropertyMetadata(null));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public Style HeaderStyle { get => (Style)GetValue(HeaderStyleProperty); set => SetValue(HeaderStyleProperty, value); }
        public bool AutoGenerateColumns { get; set; }
        public ColumnBaseCollection Columns { get; } = new ColumnBaseCollection();
        public RowCollection Rows { get; } = new RowCollection();
        public SelectionSettings SelectionSettings { get; set; } = new SelectionSettings();
        public FilteringSettings FilteringSettings { get; } = new FilteringSettings();
        public GroupBySettings GroupBySettings { get; } = new GroupBySettings();
        public Visibility OutlookGroupByAreaVisibility { get; set; }
        public ColumnScrollBarVisibilityMode ColumnScrollBarVisibilityMode { get; set; }
        public object ActiveItem { get; set; }

        /// <summary>
        /// None of these four events is ever raised here, because the stub grid attaches no cell
        /// controls, drops no columns and applies no filters; the real XamGrid raises them as those
        /// actions happen.
        /// </summary>
        public event EventHandler<CellControlAttachedEventArgs> CellControlAttached;
        public event EventHandler<ColumnDroppedEventArgs> ColumnDropped;
        public event EventHandler<FilteredEventArgs> Filtered;
        public event EventHandler<RowFilterAppliedEventArgs> RowFilterApplied;

        public void ClearGroupByOutlookArea() => GroupBySettings.GroupByColumns.Clear();
    }

    public class SelectionSettings : DependencyObject
    {
        public CellSelectionAction CellClickAction { get; set; }
        public SelectionType RowSelection { get; set; }
        public ObservableCollection<Row> SelectedRows { get; } = new ObservableCollection<Row>();
    }

    public class FilteringSettings
    {
        public FilterUIType AllowFiltering { get; set; }
        public Visibility FilterMenuCustomFilteringButtonVisibility { get; set; }
        public ObservableCollection<IRecordFilter> RowFiltersCollection { get; } = new ObservableCollection<IRecordFilter>();
    }

    public class GroupBySettings
    {
        public ObservableCollection<Column> GroupByColumns { get; } = new ObservableCollection<Column>();
    }

    public class RowsFilter : IRecordFilter
    {
        public Column Column { get; set; }
        public string FieldName => Column?.Key;
        public ObservableCollection<IFilterCondition> Conditions { get; } = new ObservableCollection<IFilterCondition>();
    }

    public abstract class ColumnBase : DependencyObject
    {
        public string Key { get; set; }
        public Visibility Visibility { get; set; }
    }

    public class Column : ColumnBase
    {
        public string HeaderText { get; set; }
        public Type DataType { get; set; }
        public bool IsFilterable { get; set; }
        public bool IsPinned { get; set; }
        public bool IsClickable { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsVisibleInSingleColumnMode { get; set; }
        public bool AllowClipboardOperations { get; set; }
        public double MinWidth { get; set; }
        public double ActualWidth { get; set; }
    }

    public class TemplateColumn : Column
    {
        public DataTemplate ItemTemplate { get; set; }
    }

    public class ColumnBaseCollection : ObservableCollection<ColumnBase>
    {
        public Column this[string key] => this.OfType<Column>().FirstOrDefault(c => c.Key == key);
    }

    public class ColumnSettings
    {
        public Column Column { get; set; }
    }

    public class FilterMenuTrackingObject
    {
        public ColumnSettings FilterColumnSettings { get; set; }
    }

    /// <summary>One row per item of the data source, kept for the same item while the source changes.</summary>
    public class RowCollection : IEnumerable<Row>
    {
        private List<Row> _rows = new List<Row>();
        internal IEnumerable Source;

        private List<Row> Current
        {
            get
            {
                var items = Source?.Cast<object>().ToList() ?? new List<object>();
                // Rows are matched to items by reference on each read, not on collection change
                // notifications. An item listed twice gets one shared Row whose Index ends at the
                // later position: items A, B, A give a single Row for A with Index 2. The real
                // grid shows a row for each position.
                if (!items.SequenceEqual(_rows.Select(r => r.Data)))
                    _rows = items.Select(d => _rows.FirstOrDefault(r => r.Data == d) ?? new Row(d)).ToList();
                for (int i = 0; i < _rows.Count; i++) _rows[i].Index = i;
                return _rows;
            }
        }

        public int Count => Current.Count;
        public Row this[int index] => Current[index];
        public void Remove(Row row) => (Source as IList)?.Remove(row.Data);
        public IEnumerator<Row> GetEnumerator() => Current.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RowsManager
    {
        public Column GroupedColumn { get; set; }
    }

    public class Row
    {
        public Row(object data) { Data = data; }
        public object Data { get; }
        public int Index { get; internal set; }
        public virtual RowType RowType => RowType.DataRow;
        public bool HasChildren { get; set; }
        /// <summary>
        /// Setting this does not add the row to SelectionSettings.SelectedRows in this stub, while
        /// the real grid keeps the two in step.
        /// </summary>
        public bool IsSelected { get; set; }
        public object Manager { get; set; }
        public CellBaseCollection Cells { get; } = new CellBaseCollection();
    }

    public class CellBaseCollection : Collection<CellBase> { }

    public class CellBase
    {
        public Column Column { get; set; }
        public CellControlBase Control { get; set; }
    }

    public class CellControlBase : ContentControl
    {
        public Column Column { get; set; }
        public CellBase Cell { get; set; }
        public TextBlock TextBlock { get; set; }
    }

    public class HeaderCellControl : CellControlBase { }
    public class RowSelectorHeaderCellControl : CellControlBase { }

    public class CellControlAttachedEventArgs : EventArgs
    {
        public CellControlBase CellControl { get; set; }
    }

    public class ColumnDroppedEventArgs : EventArgs { }
    public class FilteredEventArgs : EventArgs { }
    public class RowFilterAppliedEventArgs : EventArgs { }
}

namespace Infragistics.Controls.Grids.Primitives
{
    public enum ColumnVisibility { Visible, HiddenInLayout }

    public class CellsPanel : Panel { }

    public class GroupByRow : Row
    {
        public GroupByRow(object data) : base(data) { }
        public override RowType RowType => RowType.GroupByRow;
        public List<Row> Rows { get; } = new List<Row>();
    }
}
