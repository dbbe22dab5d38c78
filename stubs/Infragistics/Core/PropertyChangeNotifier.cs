// Stand-in for the Infragistics property-change plumbing that ProjectTask (InfragisticsWPF4.v15.2) is built on:
// PropertyChangeNotifierExtended and its listener interfaces. Written from the calls in InfragisticsWPF4.v15.2.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics
{
    /// <summary>Receives the changes a notifier reports (sender, property, extra information).</summary>
    public interface ITypedPropertyChangeListener<TSender, TProperty>
    {
        void OnPropertyValueChanged(TSender sender, TProperty property, object extraInfo);
    }

    public interface ITypedSupportPropertyChangeNotifications<TSender, TProperty>
    {
        void AddListener(ITypedPropertyChangeListener<TSender, TProperty> listener, bool useWeakReference);

        void RemoveListener(ITypedPropertyChangeListener<TSender, TProperty> listener);
    }

    public interface ISupportPropertyChangeNotifications : ITypedSupportPropertyChangeNotifications<object, string>, INotifyPropertyChanged
    {
    }

    /// <summary>The listeners of one notifier; a listener added with useWeakReference does not keep itself alive.</summary>
    public class PropertyChangeListenerList
    {
        private readonly List<object> _items = new List<object>();

        public void Add(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
        {
            _items.Add(useWeakReference ? new WeakReference(listener) : (object)listener);
        }

        public void Remove(ITypedPropertyChangeListener<object, string> listener)
        {
            _items.RemoveAll(o => Resolve(o) == null || Resolve(o) == listener);
        }

        internal void Notify(object sender, string property, object extraInfo)
        {
            foreach (object item in _items.ToArray())
            {
                var listener = Resolve(item);
                if (listener != null)
                    listener.OnPropertyValueChanged(sender, property, extraInfo);
            }
        }

        private static ITypedPropertyChangeListener<object, string> Resolve(object item)
        {
            var weak = item as WeakReference;
            return (weak != null ? weak.Target : item) as ITypedPropertyChangeListener<object, string>;
        }
    }

    /// <summary>
    /// Raises PropertyChanged and passes every change, its own and those of the sub-objects it listens
    /// to, through OnSubObjectPropertyChanged on to its own listeners.
    /// </summary>
    public abstract class PropertyChangeNotifierExtended : ISupportPropertyChangeNotifications, ITypedPropertyChangeListener<object, string>
    {
        private PropertyChangedEventHandler _propertyChanged;
        private PropertyChangeListenerList _listeners;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { bool had = _propertyChanged != null; _propertyChanged += value; if (!had && _propertyChanged != null) OnHasListenersChanged(); }
            remove { bool had = _propertyChanged != null; _propertyChanged -= value; if (had && _propertyChanged == null) OnHasListenersChanged(); }
        }

        public PropertyChangeListenerList PropChangeListeners
        {
            get { return _listeners ?? (_listeners = new PropertyChangeListenerList()); }
        }

        protected virtual void OnHasListenersChanged()
        {
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));

            this.OnSubObjectPropertyChanged(this, propertyName, null);
        }

        internal virtual void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
        {
            if (_listeners != null)
                _listeners.Notify(sender, property, extraInfo);
        }

        void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object sender, string property, object extraInfo)
        {
            this.OnSubObjectPropertyChanged(sender, property, extraInfo);
        }

        public void AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
        {
            this.PropChangeListeners.Add(listener, useWeakReference);
        }

        public void RemoveListener(ITypedPropertyChangeListener<object, string> listener)
        {
            if (_listeners != null)
                _listeners.Remove(listener);
        }
    }
}
