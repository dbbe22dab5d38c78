using System.Collections.Generic;

namespace System.Data.SQLite
{
    /// <summary>
    /// Runs SELECT statements on a prepared command (its connection and parameters) and returns
    /// the rows as a DataTable.
    /// </summary>
    public class SQLiteHelper
    {
        private readonly SQLiteCommand cmd;

        public SQLiteHelper(SQLiteCommand command)
        {
            cmd = command;
        }

        public DataTable Select(string sql)
        {
            return Select(sql, null);
        }

        /// <summary>
        /// Sets the given parameters on the command (adding those it lacks) before the query runs.
        /// </summary>
        public DataTable Select(string sql, Dictionary<string, object> parameters)
        {
            cmd.CommandText = sql;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    if (cmd.Parameters.Contains(parameter.Key))
                        cmd.Parameters[parameter.Key].Value = parameter.Value;
                    else
                        cmd.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
            }
            DataTable table = new DataTable();
            new SQLiteDataAdapter(cmd).Fill(table);
            return table;
        }
    }
}
