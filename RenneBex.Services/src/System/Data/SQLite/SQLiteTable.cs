/*
 * Describes a SQLite table by a name, empty unless one is given, together with its list of
 * columns.
 */
using System;
using System.Data.SQLite;
using System.Security.Cryptography;
namespace System.Data.SQLite
{
    public class SQLiteTable
    {
        public String TableName = "";
        public SQLiteColumnList Columns = new SQLiteColumnList();
        public SQLiteTable()
        {
        }
        public SQLiteTable(string name)
        {
            TableName = name;
        }
    }
}
