/*
 * Code-based Entity Framework configuration that registers System.Data.SQLite as both the ADO.NET
 * and the EF6 provider. It also points the DataDirectory substitution at a folder under the user's
 * application data. The nested resolver maps SQLite connections to their factory and leaves other
 * connection types to the standard lookup.
 */
using System;
using System.Data.SQLite.EF6;
using System.IO;

namespace RenneBex.Services
{
    public class SQLiteConfiguration : System.Data.Entity.DbConfiguration
    {
        public SQLiteConfiguration()
        {
            // Any connection string using |DataDirectory| then resolves to the
            // PortfolioProjectSolo folder under roaming application data, so this must run before
            // such a connection opens.
            AppDomain.CurrentDomain.SetData("DataDirectory", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PortfolioProjectSolo"));
            // System.Data.SQLite
            this.SetProviderFactory("System.Data.SQLite", System.Data.SQLite.SQLiteFactory.Instance);
            // System.Data.SQLite.EF6
            this.SetProviderFactory("System.Data.SQLite.EF6", System.Data.SQLite.EF6.SQLiteProviderFactory.Instance);

            // Entity Framework's provider services for the "System.Data.SQLite" invariant name are
            // taken from the EF6 factory, so contexts on that provider get their SQL generation
            // from it.
            this.SetProviderServices("System.Data.SQLite", (System.Data.Entity.Core.Common.DbProviderServices)System.Data.SQLite.EF6.SQLiteProviderFactory.Instance.GetService(typeof(System.Data.Entity.Core.Common.DbProviderServices)));
            // This build of SQLiteConnection does not hand Entity Framework its provider factory.
            this.SetProviderFactoryResolver(new ProviderFactoryResolver());
        }

        private class ProviderFactoryResolver : System.Data.Entity.Infrastructure.IDbProviderFactoryResolver
        {
            public System.Data.Common.DbProviderFactory ResolveProviderFactory(System.Data.Common.DbConnection connection)
            {
                // Connections that are not SQLite fall through to DbProviderFactories.GetFactory,
                // which uses the registered ADO.NET providers.
                return connection is System.Data.SQLite.SQLiteConnection ? System.Data.SQLite.SQLiteFactory.Instance : System.Data.Common.DbProviderFactories.GetFactory(connection);
            }
        }

    }
}
