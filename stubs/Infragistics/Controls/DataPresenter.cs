// Stand-in for the Infragistics WPF XamDataGrid (Infragistics.Windows.DataPresenter and .Events), compile-only
// on the plain WPF base. Records are built from DataSource (kept per data item); field layouts, fields, sort
// descriptions and settings hold what the code puts in; nothing is drawn, sorted or filtered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
    public enum LabelLocation { Default, Hidden, InCells, SeparateHeader }
    public enum ExpandableFieldRecordExpansionMode { Default, ShowExpansionIndicator, ShowExpansionIndicatorIfSiblingsExist, ExpandAlways }

    public abstract class DataPresenterBase : Control
    {
        private IEnumerable _dataSource;
        private List<Record> _records = new List<Record>();

        public IEnumerable DataSource { get => _dataSource; set { _dataSource = value; ActiveRecord = null; } }
        /// <summary>
        /// Holds only the layouts callers add; the real grid also generates a field layout and its
        /// fields from the data items when none is supplied.
        /// </summary>
        public FieldLayoutCollection FieldLayouts { get; } = new FieldLayoutCollection();
        public Record ActiveRecord { get; set; }

        /// <summary>One DataRecord per item of DataSource, the same record for the same item.</summary>
        public RecordCollectionBase Records
        {
            get
            {
                var items = _dataSource?.Cast<object>().ToList() ?? new List<object>();
                if (!items.SequenceEqual(_records.OfType<DataRecord>().Select(r => r.DataItem)))
                    _records = items.Select(d => _records.OfType<DataRecord>().FirstOrDefault(r => r.DataItem == d) ?? (Record)new DataRecord(this, d)).ToList();
                return new RecordCollectionBase(_records);
            }
        }

        /// <summary>
        /// None of these three events is ever raised by this stub, while the real grid raises
        /// InitializeRecord as it creates records and RecordExpanded when a record expands.
        /// </summary>
        public event EventHandler<InitializeRecordEventArgs> InitializeRecord;
        public event EventHandler<AssigningFieldLayoutToItemEventArgs> AssigningFieldLayoutToItem;
        public event EventHandler<RecordExpandedEventArgs> RecordExpanded;

        /// <summary>
        /// Always returns false and runs nothing, so ToggleRecordIsExpanded expands no record; the
        /// real grid carries the command out.
        /// </summary>
        public bool ExecuteCommand(RoutedCommand command, object parameter) => false;
    }

    public class XamDataGrid : DataPresenterBase { }

    public static class DataPresenterCommands
    {
        public static readonly RoutedCommand ToggleRecordIsExpanded = new RoutedCommand("ToggleRecordIsExpanded", typeof(DataPresenterCommands));
    }

    public class RecordCollectionBase : ReadOnlyCollection<Record>
    {
        internal RecordCollectionBase(IList<Record> records) : base(records) { }
    }

    public abstract class Record
    {
        internal Record(DataPresenterBase owner) { DataPresenter = owner; }
        public DataPresenterBase DataPresenter { get; }
        public bool IsActive
        {
            get => DataPresenter.ActiveRecord == this;
            set { if (value) DataPresenter.ActiveRecord = this; else if (IsActive) DataPresenter.ActiveRecord = null; }
        }
    }

    public class DataRecord : Record
    {
        internal DataRecord(DataPresenterBase owner, object dataItem) : base(owner) { DataItem = dataItem; }
        public object DataItem { get; }
        /// <summary>
        /// Cells and ChildRecords stay empty unless callers fill them; the real grid gives a record
        /// one cell per field of its layout and child records for expandable fields.
        /// </summary>
        public CellCollection Cells { get; } = new CellCollection();
        public List<Record> ChildRecords { get; } = new List<Record>();
    }

    public class CellCollection : Collection<Cell>
    {
        public Cell this[string fieldName] => this.FirstOrDefault(c => c.Field?.Name == fieldName);
    }

    public class Cell
    {
        public Field Field { get; set; }
        public object Value { get; set; }
        public DataPresenterBase DataPresenter { get; set; }
    }

    public class FieldLayoutCollection : ObservableCollection<FieldLayout>
    {
        public FieldLayout this[string key] => this.FirstOrDefault(l => Equals(l.Key, key));
    }

    public class FieldLayout
    {
        public object Key { get; set; }
        public object Description { get; set; }
        public FieldCollection Fields { get; } = new FieldCollection();
        public FieldLayoutSettings Settings { get; } = new FieldLayoutSettings();
        public ObservableCollection<FieldSortDescription> SortedFields { get; } = new ObservableCollection<FieldSortDescription>();
    }

    public class FieldLayoutSettings
    {
        public LabelLocation LabelLocation { get; set; }
        public Style DataRecordPresenterStyle { get; set; }
    }

    public class FieldCollection : ObservableCollection<Field>
    {
        public Field this[string name] => this.FirstOrDefault(f => f.Name == name);
    }

    public class Field
    {
        public string Name { get; set; }
        public object Label { get; set; }
        public string Format { get; set; }
        public bool? IsReadOnly { get; set; }
        public Visibility Visibility { get; set; }
        public IValueConverter Converter { get; set; }
        public FieldSettings Settings { get; } = new FieldSettings();
    }

    public class TextField : Field { }

    public class FieldSettings
    {
        public Type EditAsType { get; set; }
        public Type EditorType { get; set; }
        public Style CellValuePresenterStyle { get; set; }
        public double CellWidth { get; set; }
        public double LabelWidth { get; set; }
        public ExpandableFieldRecordExpansionMode ExpandableFieldRecordExpansionMode { get; set; }
    }

    public class FieldSortDescription
    {
        public string FieldName { get; set; }
        public System.ComponentModel.ListSortDirection Direction { get; set; }
    }

    public class CellValuePresenter : ContentControl
    {
        public FrameworkElement ParentFieldLayoutItem { get; set; }
        public FrameworkElement ParentRow { get; set; }
    }

    public class DataPresenterFieldLayoutItem : ContentControl { }

    public class LabelPresenter : ContentControl
    {
        public Field Field { get; set; }
    }
}

namespace Infragistics.Windows.DataPresenter.Events
{
    public class InitializeRecordEventArgs : RoutedEventArgs
    {
        public Record Record { get; set; }
    }

    public class AssigningFieldLayoutToItemEventArgs : RoutedEventArgs
    {
        public FieldLayout FieldLayout { get; set; }
        public ExpandableFieldRecord ParentExpandableFieldRecord { get; set; }
    }

    public class RecordExpandedEventArgs : RoutedEventArgs
    {
        public Record Record { get; set; }
    }
}

namespace Infragistics.Windows.DataPresenter
{
    public class ExpandableFieldRecord : Record
    {
        internal ExpandableFieldRecord(DataPresenterBase owner) : base(owner) { }
        public Field Field { get; set; }
    }
}
