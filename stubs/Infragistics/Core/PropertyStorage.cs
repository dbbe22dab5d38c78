// Stand-in for the Infragistics property-storage types that ProjectTask.StorageProps (InfragisticsWPF4.v15.2,
// ProjectTask.StoragePropKeys to ProjectTask.NestedTypes) is built on: maps, stores, PropInfo/TypedPropInfo, GanttStoragePropsInfo<T>.
// Written from the calls in InfragisticsWPF4.v15.2. A store reads and writes one slot; a storage is a set of stores.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Infragistics
{
    public interface IMap<TKey, TValue> : IDictionary<TKey, TValue>
    {
    }

    internal class Map<TKey, TValue> : Dictionary<TKey, TValue>, IMap<TKey, TValue>
    {
    }

    public static class MapsFactory
    {
        public static IMap<TKey, TValue> CreateMapHelper<TKey, TValue>()
        {
            return new Map<TKey, TValue>();
        }

        public static void SetValues<TKey, TValue>(IMap<TKey, TValue> map, IEnumerable<TKey> keys, TValue value)
        {
            foreach (TKey key in keys)
                map[key] = value;
        }
    }

    /// <summary>One slot: reads and writes the value an owner holds there.</summary>
    public interface IPropertyStore
    {
        object GetValue(object owner);

        void SetValue(object owner, object value);
    }

    public interface IPropertyStorage<TOwner, TKey>
    {
        T GetValue<T>(TOwner owner, TKey key);

        void SetValue<T>(TOwner owner, TKey key, T value);
    }

    /// <summary>Keeps a value per owner without keeping the owner alive.</summary>
    public class DictionaryPropertyStore<TOwner, TValue> : IPropertyStore where TOwner : class
    {
        private readonly ConditionalWeakTable<TOwner, StrongBox<object>> _values = new ConditionalWeakTable<TOwner, StrongBox<object>>();

        public object GetValue(object owner)
        {
            StrongBox<object> box;
            return _values.TryGetValue((TOwner)owner, out box) ? box.Value : null;
        }

        public void SetValue(object owner, object value)
        {
            _values.GetOrCreateValue((TOwner)owner).Value = value;
        }
    }

    /// <summary>A slot read and written through the owner's own property; without a setter it is read-only.</summary>
    internal class DelegatePropertyStore<TOwner, TValue> : IPropertyStore
    {
        private readonly Func<TOwner, TValue> _getter;
        private readonly Action<TOwner, TValue> _setter;

        internal DelegatePropertyStore(Func<TOwner, TValue> getter, Action<TOwner, TValue> setter)
        {
            _getter = getter;
            _setter = setter;
        }

        public object GetValue(object owner)
        {
            return _getter((TOwner)owner);
        }

        public void SetValue(object owner, object value)
        {
            if (_setter != null)
                _setter((TOwner)owner, value == null ? default(TValue) : (TValue)value);
        }
    }

    /// <summary>A storage made of one store per slot; slots without a store read as default.</summary>
    public class PropertyStorage<TOwner, TKey> : IPropertyStorage<TOwner, TKey>
    {
        private readonly IMap<TKey, IPropertyStore> _stores;

        public PropertyStorage(IMap<TKey, IPropertyStore> stores, ITypedPropertyChangeListener<TOwner, TKey> listener)
        {
            // The stores write through the owner's own setters, which raise the change
            // notifications themselves; the listener has nothing to add.
            _stores = stores;
        }

        public T GetValue<T>(TOwner owner, TKey key)
        {
            IPropertyStore store;
            object value = _stores.TryGetValue(key, out store) ? store.GetValue(owner) : null;
            return value == null ? default(T) : (T)value;
        }

        public void SetValue<T>(TOwner owner, TKey key, T value)
        {
            IPropertyStore store;
            if (_stores.TryGetValue(key, out store))
                store.SetValue(owner, value);
        }
    }

    /// <summary>A storage that keeps its own values (used for begin-edit snapshots).</summary>
    internal class DictionaryPropertyStorage<TOwner, TKey> : IPropertyStorage<TOwner, TKey>
    {
        private readonly Dictionary<TKey, object> _values = new Dictionary<TKey, object>();

        public T GetValue<T>(TOwner owner, TKey key)
        {
            object value;
            return _values.TryGetValue(key, out value) && value != null ? (T)value : default(T);
        }

        public void SetValue<T>(TOwner owner, TKey key, T value)
        {
            _values[key] = value;
        }
    }

    public enum CopyMethod
    {
        Reference,
        Clone,
        Skip,
    }

    /// <summary>Describes one storage slot: its key, name and how its value is copied.</summary>
    public abstract class PropInfo
    {
        internal readonly int Key;
        internal readonly string Name;
        internal readonly CopyMethod CopyMethod;

        protected PropInfo(int key, string name, CopyMethod copyMethod)
        {
            Key = key;
            Name = name;
            CopyMethod = copyMethod;
        }

        public abstract IPropertyStore CreateStore();

        internal abstract void Copy<TOwner>(TOwner sourceOwner, IPropertyStorage<TOwner, int> source, TOwner destOwner, IPropertyStorage<TOwner, int> dest);
    }

    public class TypedPropInfo<TOwner, T> : PropInfo where TOwner : class
    {
        private readonly Func<TOwner, T> _factory;

        public TypedPropInfo(int key, string name, Func<TOwner, IPropertyStorage<TOwner, int>> storageRetriever, Enum propertyId,
            bool isCreatedOnDemand, DelegateValueConverter converter, CopyMethod copyMethod, T defaultValue,
            Func<TOwner, T> factory, IEqualityComparer<T> comparer, bool reserved1, bool reserved2)
            : base(key, name, copyMethod)
        {
            _factory = factory;
        }

        public override IPropertyStore CreateStore()
        {
            return new DictionaryPropertyStore<TOwner, T>();
        }

        internal override void Copy<TO>(TO sourceOwner, IPropertyStorage<TO, int> source, TO destOwner, IPropertyStorage<TO, int> dest)
        {
            object value = source.GetValue<object>(sourceOwner, Key);

            // A cloned list gets a new list of the same items, so the copy does not share it.
            var items = value as IList;
            if (CopyMethod == CopyMethod.Clone && items != null && _factory != null)
            {
                var clone = (IList)_factory(destOwner as TOwner);
                foreach (object item in items)
                    clone.Add(item);
                value = clone;
            }

            dest.SetValue<object>(destOwner, Key, value);
        }
    }

    /// <summary>
    /// Base of ProjectTask.StorageProps.Info: fills the slot table (Initialize) when created, makes the
    /// stores, copies values between storages and keeps a task's own storage in step with its properties.
    /// </summary>
    public abstract class GanttStoragePropsInfo<T> : ITypedPropertyChangeListener<T, int> where T : class
    {
        internal IPropertyStorage<T, int> _defaultStorage;
        protected Func<T, IPropertyStorage<T, int>> _storageRetriever;
        protected readonly IMap<int, PropInfo> Props = MapsFactory.CreateMapHelper<int, PropInfo>();
        private readonly Dictionary<string, PropInfo> _propsByName = new Dictionary<string, PropInfo>();

        protected GanttStoragePropsInfo()
        {
            this.Initialize(this.Props);
        }

        protected abstract void Initialize(IMap<int, PropInfo> map);

        internal virtual string DataItemIdPropName
        {
            get { return null; }
        }

        protected void FillMap(PropInfo[] infos, IMap<int, PropInfo> map)
        {
            foreach (PropInfo info in infos)
            {
                map[info.Key] = info;
                _propsByName[info.Name] = info;
            }
        }

        protected IPropertyStore CreateDelegateStore<TValue>(Func<T, TValue> getter, Action<T, TValue> setter = null)
        {
            return new DelegatePropertyStore<T, TValue>(getter, setter);
        }

        protected static TResult CreateHelper<TOwner, TResult>(TOwner owner) where TResult : new()
        {
            return new TResult();
        }

        internal IPropertyStorage<T, int> CreateDefaultDictionaryStorage()
        {
            return new DictionaryPropertyStorage<T, int>();
        }

        internal void CopyValues(T sourceOwner, IPropertyStorage<T, int> source, T destOwner, IPropertyStorage<T, int> dest,
            int[] propsToCopy, IMap<int, bool> exemptions)
        {
            IEnumerable<PropInfo> infos = propsToCopy == null ? Props.Values.ToArray() : propsToCopy.Select(k => Props[k]);
            foreach (PropInfo info in infos)
            {
                if (info.CopyMethod != CopyMethod.Skip && (exemptions == null || !exemptions.ContainsKey(info.Key)))
                    info.Copy(sourceOwner, source, destOwner, dest);
            }
        }

        /// <summary>
        /// While an owner keeps its values in storage of its own (a data item's), a changed property is
        /// copied there from the owner. Owners on the default storage hold their values in their fields.
        /// </summary>
        internal void SyncPropToStorage(T owner, string propertyName)
        {
            PropInfo info;
            IPropertyStorage<T, int> storage = _storageRetriever(owner);
            if (storage != _defaultStorage && propertyName != null && _propsByName.TryGetValue(propertyName, out info)
                && info.CopyMethod != CopyMethod.Skip)
                info.Copy(owner, _defaultStorage, owner, storage);
        }

        void ITypedPropertyChangeListener<T, int>.OnPropertyValueChanged(T sender, int property, object extraInfo)
        {
        }
    }

    /// <summary>Metadata values of a task (slot Metadata); nothing in InfragisticsWPF4.v15.2 fills them, so a store equals only itself.</summary>
    public class MetadataPropertyValueStore
    {
        public static bool HasSameValues(MetadataPropertyValueStore x, MetadataPropertyValueStore y)
        {
            return ReferenceEquals(x, y);
        }

        public static int GetHashCode(MetadataPropertyValueStore store)
        {
            return RuntimeHelpers.GetHashCode(store);
        }
    }

    public class DictionaryMetadataPropertyValueStore : MetadataPropertyValueStore
    {
    }

    public class DelegateEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equals;
        private readonly Func<T, int> _hash;

        public DelegateEqualityComparer(Func<T, T, bool> equals, Func<T, int> hash)
        {
            _equals = equals;
            _hash = hash;
        }

        public bool Equals(T x, T y)
        {
            return _equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return _hash(obj);
        }
    }

    /// <summary>Two lists are equal when they hold the same items in the same order.</summary>
    public class CollectionEqualityComparer<TCollection, TItem> : IEqualityComparer<TCollection> where TCollection : IEnumerable<TItem>
    {
        public bool Equals(TCollection x, TCollection y)
        {
            return ReferenceEquals(x, y) || (x != null && y != null && x.SequenceEqual(y));
        }

        public int GetHashCode(TCollection obj)
        {
            return obj == null ? 0 : obj.Count();
        }
    }

    /// <summary>A value converter made of two delegates (not a WPF IValueConverter: the data core runs without WPF).</summary>
    public class DelegateValueConverter
    {
        private readonly Func<object, Type, object, CultureInfo, object> _convert;
        private readonly Func<object, Type, object, CultureInfo, object> _convertBack;

        public DelegateValueConverter(Func<object, Type, object, CultureInfo, object> convert, Func<object, Type, object, CultureInfo, object> convertBack)
        {
            _convert = convert;
            _convertBack = convertBack;
        }
    }
}
