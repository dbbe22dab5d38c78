// Stands in for Prism 6 Prism.CollectionExtensions: AddRange on a collection, adding the items in order.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Prism
{
    public static class CollectionExtensions
    {
        public static Collection<T> AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
            return collection;
        }
    }
}
