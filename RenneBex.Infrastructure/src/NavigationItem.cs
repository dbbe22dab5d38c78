/*
 * Holds the state of one node in a navigation tree and reports each property change to bound
 * listeners. Every public property wraps a private field, and its setter stores the value and then
 * raises PropertyChanged with that property's name. The setters do not compare against the old
 * value, so assigning the same value still notifies. Child nodes live in Items, so nested
 * NavigationItem instances form the tree. The constructor sets the defaults through the setters,
 * so a new node starts visible, expanded, navigable and with an empty child list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenneBex.Infrastructure
{
    public class NavigationItem : INavigationItem, INotifyPropertyChanged
    {
        #region Private Fields

        private bool _isVisible;
        private bool _isDraggable;
        private bool _isDropTarget;
        private string _caption;
        private bool _canNavigate;
        private bool _isExpanded;
        private string _navigationPath;
        private string _expandedImagePath;
        private string _collapsedImagePath;
        private object _dataItem;
        /// <summary>
        /// Replacing the list through Items raises PropertyChanged for Items, while additions or
        /// removals inside the list are reported only by the collection's own change events.
        /// </summary>
        private ObservableCollection<NavigationItem> _items;
        private string _toolTip;
        private string _nodeId;
        private string _refId;
        private string _uniqueNodeId;
        #endregion Private Fields

        #region Public Properties

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; NotifyPropertyChanged("IsVisible"); }
        }
        public bool IsDraggable
        {
            get { return _isDraggable; }
            set { _isDraggable = value; NotifyPropertyChanged("IsDraggable"); }
        }
        public bool IsDropTarget
        {
            get { return _isDropTarget; }
            set { _isDropTarget = value; NotifyPropertyChanged("IsDropTarget"); }
        }
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; NotifyPropertyChanged("Caption"); }
        }
        public bool CanNavigate
        {
            get { return _canNavigate; }
            set { _canNavigate = value; NotifyPropertyChanged("CanNavigate"); }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; NotifyPropertyChanged("IsExpanded"); }
        }
        public string NavigationPath
        {
            get { return _navigationPath; }
            set { _navigationPath = value; NotifyPropertyChanged("NavigationPath"); }
        }

        public string ExpandedImagePath
        {
            get { return _expandedImagePath; }
            set { _expandedImagePath = value; NotifyPropertyChanged("ExpandedImagePath"); }
        }
        public string CollapsedImagePath
        {
            get { return _collapsedImagePath; }
            set { _collapsedImagePath = value; NotifyPropertyChanged("CollapsedImagePath"); }
        }
        public object DataItem
        {
            get { return _dataItem; }
            set { _dataItem = value; NotifyPropertyChanged("DataItem"); }
        }
        public ObservableCollection<NavigationItem> Items
        {
            get { return _items; }
            set { _items = value; NotifyPropertyChanged("Items"); }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; NotifyPropertyChanged("ToolTip"); }
        }

        public string NodeId
        {
            get { return _nodeId; }
            set { _nodeId = value; NotifyPropertyChanged("NodeId"); }
        }

        public string RefId
        {
            get { return _refId; }
            set { _refId = value; NotifyPropertyChanged("RefId"); }
        }

        /// <summary>
        /// The name passed to NotifyPropertyChanged must match this property's spelling exactly,
        /// including the capital ID, or bindings to UniqueNodeID will not refresh.
        /// </summary>
        public string UniqueNodeID
        {
            get { return _uniqueNodeId; }
            set { _uniqueNodeId = value; NotifyPropertyChanged("UniqueNodeID"); }
        }
        #endregion Public Properties

        #region "INotifyPropertyChanged"
        /// <summary>
        /// The setters pass the name explicitly. When a property calls this without an argument,
        /// CallerMemberName fills in the calling member's name instead.
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot leave a null handler being invoked.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion "INotifyPropertyChanged"

        /// <summary>
        /// No outside code can subscribe before the constructor returns, so these setter calls
        /// reach no external handlers. DataItem, Caption, the paths and the ids start null, and
        /// IsDraggable and IsDropTarget start false.
        /// </summary>
        public NavigationItem()
        {
            IsVisible = true;
            IsExpanded = true;
            CanNavigate = true;
            Items = new ObservableCollection<NavigationItem>();
        }
    }
}
