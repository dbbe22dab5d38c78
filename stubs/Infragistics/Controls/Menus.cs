// Stand-in for Infragistics WPF menus and tree (Infragistics.Controls.Menus: XamDataTree, XamContextMenu,
// XamMenuItem; Infragistics.DragDrop), xmlns http://schemas.infragistics.com/xaml. Compile-only controls on the
// plain WPF bases. The tree's Nodes are built from ItemsSource (children from the property named by the first
// NodeLayout's Key) and keep their state (IsExpanded, IsSelected, ...) per data item; no drag and drop happens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Infragistics.DragDrop;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Menus")]

namespace Infragistics.Controls.Menus
{
    public class XamDataTree : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(XamDataTree), new PropertyMetadata(null, (d, e) => ((XamDataTree)d)._nodes = null));
        private XamDataTreeNodesCollection _nodes;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public ObservableCollection<NodeLayout> GlobalNodeLayouts { get; } = new ObservableCollection<NodeLayout>();
        public bool IsDraggable { get; set; }
        public bool IsDropTarget { get; set; }
        public XamDataTreeNodesCollection Nodes => _nodes ?? (_nodes = new XamDataTreeNodesCollection(this, null, ItemsSource));
        internal string ChildKey => GlobalNodeLayouts.Select(l => l.Key).FirstOrDefault();

        /// <summary>
        /// None of these events is ever raised here, since the stub has no active node and no
        /// dragging; the real tree raises them as the active node changes and as nodes are dragged.
        /// </summary>
        public event EventHandler<ActiveNodeChangingEventArgs> ActiveNodeChanging;
        public event EventHandler<ActiveNodeChangedEventArgs> ActiveNodeChanged;
        public event EventHandler<DragDropStartEventArgs> NodeDraggingStart;
        public event EventHandler<TreeDropEventArgs> NodeDragDrop;
    }

    public class NodeLayout : DependencyObject
    {
        public string Key { get; set; }
        public string TargetTypeName { get; set; }
        public string DisplayMemberPath { get; set; }
        public string IsExpandedMemberPath { get; set; }
        public Style NodeStyle { get; set; }
    }

    /// <summary>The nodes of one level, matched to the current items of the data source on each access.</summary>
    public class XamDataTreeNodesCollection : IEnumerable<XamDataTreeNode>
    {
        private readonly XamDataTree _tree;
        private readonly XamDataTreeNode _parent;
        private readonly IEnumerable _source;
        private List<XamDataTreeNode> _nodes = new List<XamDataTreeNode>();

        internal XamDataTreeNodesCollection(XamDataTree tree, XamDataTreeNode parent, IEnumerable source) { _tree = tree; _parent = parent; _source = source; }

        private List<XamDataTreeNode> Current
        {
            get
            {
                var items = _source?.Cast<object>().ToList() ?? new List<object>();
                if (!items.SequenceEqual(_nodes.Select(n => n.Data)))
                    _nodes = items.Select(d => _nodes.FirstOrDefault(n => n.Data == d) ?? new XamDataTreeNode(_tree, _parent, d)).ToList();
                return _nodes;
            }
        }

        public int Count => Current.Count;
        public XamDataTreeNode this[int index] => Current[index];
        public IEnumerator<XamDataTreeNode> GetEnumerator() => Current.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class XamDataTreeNode
    {
        private readonly XamDataTree _tree;
        private XamDataTreeNodesCollection _nodes;

        internal XamDataTreeNode(XamDataTree tree, XamDataTreeNode parent, object data) { _tree = tree; Data = data; Manager = new NodesManager(parent); }

        public object Data { get; }
        public NodesManager Manager { get; }
        public bool IsExpanded { get; set; }
        public bool IsSelected { get; set; }
        public bool IsDraggable { get; set; }
        public bool IsDropTarget { get; set; }
        /// <summary>
        /// The same key is used at every depth, and TargetTypeName and IsExpandedMemberPath are
        /// never read, so IsExpanded is not taken from the data as the real tree does through a
        /// member path. A missing property or a value that is not enumerable gives no children.
        /// </summary>
        public XamDataTreeNodesCollection Nodes => _nodes ?? (_nodes = new XamDataTreeNodesCollection(_tree, this,
            _tree.ChildKey == null ? null : Data?.GetType().GetProperty(_tree.ChildKey)?.GetValue(Data) as IEnumerable));
        public bool HasChildren => Nodes.Count > 0;
    }

    public class NodesManager
    {
        internal NodesManager(XamDataTreeNode parentNode) { ParentNode = parentNode; }
        public XamDataTreeNode ParentNode { get; }
    }

    public class XamDataTreeNodeControl : Control
    {
        public XamDataTreeNode Node { get; set; }
    }

    public class ActiveNodeChangingEventArgs : EventArgs
    {
        public XamDataTreeNode OriginalActiveTreeNode { get; set; }
        public XamDataTreeNode NewActiveTreeNode { get; set; }
        public bool Cancel { get; set; }
    }

    public class ActiveNodeChangedEventArgs : EventArgs
    {
        public XamDataTreeNode OriginalActiveTreeNode { get; set; }
        public XamDataTreeNode NewActiveTreeNode { get; set; }
    }

    public class TreeDropEventArgs : EventArgs
    {
        public DragDropEventArgs DragDropEventArgs { get; set; }
        public bool Handled { get; set; }
    }

    public class XamContextMenu : ItemsControl
    {
        /// <summary>
        /// Never raised in this stub, so no opening can be cancelled; the real menu raises it
        /// before it opens.
        /// </summary>
        public event EventHandler<OpeningEventArgs> Opening;
    }

    public class XamMenuItem : MenuItem { }

    public class OpeningEventArgs : EventArgs
    {
        private readonly IEnumerable<object> _clicked;
        public OpeningEventArgs(IEnumerable<object> clickedElements) { _clicked = clickedElements ?? Enumerable.Empty<object>(); }
        public bool Cancel { get; set; }
        public List<T> GetClickedElements<T>() => _clicked.OfType<T>().ToList();
    }

    public class ContextMenuManager : DependencyObject
    {
        public XamContextMenu ContextMenu { get; set; }
    }

    public static class ContextMenuService
    {
        public static readonly DependencyProperty ManagerProperty = DependencyProperty.RegisterAttached(
            "Manager", typeof(ContextMenuManager), typeof(ContextMenuService));
        public static ContextMenuManager GetManager(DependencyObject d) => (ContextMenuManager)d.GetValue(ManagerProperty);
        public static void SetManager(DependencyObject d, ContextMenuManager value) => d.SetValue(ManagerProperty, value);
    }
}

namespace Infragistics.DragDrop
{
    public class DragDropEventArgs : EventArgs
    {
        public UIElement DragSource { get; set; }
        public UIElement DropTarget { get; set; }
    }

    public class DragDropStartEventArgs : EventArgs
    {
        public DragDropEventArgs DragDropEventArgs { get; set; }
        public bool Cancel { get; set; }
    }

    public class DragDropCancelEventArgs : EventArgs
    {
        public UIElement DragSource { get; set; }
        public UIElement DropTarget { get; set; }
        public bool Cancel { get; set; }
    }

    public class DragSource : DependencyObject
    {
        /// <summary>
        /// Never raised here, since no drag happens.
        /// </summary>
        public event EventHandler<DragDropCancelEventArgs> DragEnter;
    }

    public static class DragDropManager
    {
        public static readonly DependencyProperty DragSourceProperty = DependencyProperty.RegisterAttached(
            "DragSource", typeof(DragSource), typeof(DragDropManager));

        /// <summary>The element's drag source, created on first use.</summary>
        public static DragSource GetDragSource(DependencyObject element)
        {
            var source = (DragSource)element.GetValue(DragSourceProperty);
            if (source == null) element.SetValue(DragSourceProperty, source = new DragSource());
            return source;
        }
    }
}
