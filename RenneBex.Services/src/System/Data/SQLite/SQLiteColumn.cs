using System.Collections.Generic;

namespace System.Data.SQLite
{
    /// <summary>
    /// A column of a SQLiteTable description.
    /// </summary>
    public class SQLiteColumn
    {
        public string ColumnName = "";
        public ColType ColDataType = ColType.Text;
    }

    public class SQLiteColumnList : List<SQLiteColumn>
    {
    }
}
