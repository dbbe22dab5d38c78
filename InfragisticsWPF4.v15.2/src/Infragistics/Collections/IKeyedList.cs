/*
 * Extends both generic and non-generic lists with lookup by key, and redeclares Count, the int
 * indexer and Clear to end the ambiguity between those bases.
 */
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Collections
{
	public interface IKeyedList<TItem, TKey> : IList<TItem>, ICollection<TItem>, IEnumerable<TItem>, IList, ICollection, IEnumerable
	{
		new int Count { get; }

		new TItem this[int index] { get; set; }

		TItem this[TKey key] { get; }

		bool ContainsKey(TKey key);

		int IndexOfKey(TKey key);

		bool TryGetItem(TKey key, out TItem item);

		new void Clear();
	}
}
