// Stands in for SQLite.CodeFirst's SqliteDropCreateDatabaseWhenModelChanges<TContext>: an EF6 database initializer
// that writes CREATE TABLE statements from the context's store model (tables, columns with their SQL types,
// NOT NULL, keys, identity, foreign keys) and runs them when the database is new, or drops and recreates the
// model's tables when the model has changed. A hash of the statements is kept per context type in the table __ModelHash.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SQLite.CodeFirst
{
    public class SqliteDropCreateDatabaseWhenModelChanges<TContext> : IDatabaseInitializer<TContext> where TContext : DbContext
    {
        private const string HashTable = "__ModelHash";

        /// <summary>The model is read from the context when it is initialized, so the builder is not kept.</summary>
        public SqliteDropCreateDatabaseWhenModelChanges(DbModelBuilder modelBuilder) { }

        public void InitializeDatabase(TContext context)
        {
            MetadataWorkspace workspace = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            List<EntitySet> sets = workspace.GetItems<EntityContainer>(DataSpace.SSpace).SelectMany(c => c.BaseEntitySets.OfType<EntitySet>()).ToList();
            Dictionary<EntityType, string> tables = sets.ToDictionary(s => s.ElementType, s => s.Table ?? s.Name);
            List<ReferentialConstraint> foreignKeys = workspace.GetItems<AssociationType>(DataSpace.SSpace).Where(a => a.Constraint != null).Select(a => a.Constraint).ToList();
            List<string> script = sets.Select(s => CreateTable(s.ElementType, tables, foreignKeys)).ToList();
            string hash;
            using (var sha = SHA256.Create())
                hash = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(string.Join("\n", script))).Select(b => b.ToString("x2")));

            DbConnection connection = context.Database.Connection;
            bool opened = connection.State != ConnectionState.Open;
            if (opened) connection.Open();
            try
            {
                // One row per context type, so two contexts on one database file keep their own hashes.
                Run(connection, null, "CREATE TABLE IF NOT EXISTS " + Quote(HashTable) + " (\"Context\" TEXT PRIMARY KEY, \"Hash\" TEXT NOT NULL)");
                string key = typeof(TContext).FullName;
                if (hash == Run(connection, null, "SELECT \"Hash\" FROM " + Quote(HashTable) + " WHERE \"Context\" = @p0", key) as string)
                    return;
                // New database or changed model: drop the model's tables and create them anew.
                object foreignKeysOn = Run(connection, null, "PRAGMA foreign_keys");
                Run(connection, null, "PRAGMA foreign_keys = OFF");
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string table in tables.Values)
                        Run(connection, transaction, "DROP TABLE IF EXISTS " + Quote(table));
                    foreach (string statement in script)
                        Run(connection, transaction, statement);
                    Run(connection, transaction, "INSERT OR REPLACE INTO " + Quote(HashTable) + " (\"Context\", \"Hash\") VALUES (@p0, @p1)", key, hash);
                    transaction.Commit();
                }
                Run(connection, null, "PRAGMA foreign_keys = " + (System.Convert.ToInt64(foreignKeysOn) == 1 ? "ON" : "OFF"));
            }
            finally
            {
                if (opened) connection.Close();
            }
        }

        private static string CreateTable(EntityType type, Dictionary<EntityType, string> tables, List<ReferentialConstraint> foreignKeys)
        {
            var parts = new List<string>();
            bool identityKey = type.KeyProperties.Count == 1 && type.KeyProperties[0].StoreGeneratedPattern == StoreGeneratedPattern.Identity;
            foreach (EdmProperty p in type.Properties)
            {
                if (identityKey && type.KeyProperties[0] == p)
                    parts.Add(Quote(p.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT"); // SQLite's identity column
                else
                    parts.Add(Quote(p.Name) + " " + p.TypeName + (p.Nullable ? "" : " NOT NULL"));
            }
            if (!identityKey && type.KeyProperties.Count > 0)
                parts.Add("PRIMARY KEY (" + Columns(type.KeyProperties) + ")");
            foreach (ReferentialConstraint fk in foreignKeys.Where(c => c.ToRole.GetEntityType() == type))
                parts.Add("FOREIGN KEY (" + Columns(fk.ToProperties) + ") REFERENCES " + Quote(tables[fk.FromRole.GetEntityType()])
                    + " (" + Columns(fk.FromProperties) + ")" + (fk.FromRole.DeleteBehavior == OperationAction.Cascade ? " ON DELETE CASCADE" : ""));
            return "CREATE TABLE " + Quote(tables[type]) + " (" + string.Join(", ", parts) + ")";
        }

        private static string Columns(IEnumerable<EdmProperty> properties)
        {
            return string.Join(", ", properties.Select(p => Quote(p.Name)));
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>Runs one statement, the values going in as parameters @p0, @p1, ...; returns the first column of the first row.</summary>
        private static object Run(DbConnection connection, DbTransaction transaction, string sql, params string[] values)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }
                return command.ExecuteScalar();
            }
        }
    }
}
