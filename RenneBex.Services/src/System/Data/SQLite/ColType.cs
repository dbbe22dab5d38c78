using System;
using System.Data.SQLite;

namespace System.Data.SQLite
{
    /// <summary>
    /// For Database to look for type, this give the end user the simplicity for convenience
    /// </summary>
    public enum ColType
    {
        /// <summary>
        /// Column types available when describing a SQLite column.
        /// </summary>
        Text,
        DateTime,
        Integer,
        Decimal,
        BLOB,
    }
}
