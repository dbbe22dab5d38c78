// Stands in for Enterprise Library's Microsoft.Practices.EnterpriseLibrary.Common.Utility.EnumerableExtensions.ForEach.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Utility
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (T item in sequence)
                action(item);
        }
    }
}
