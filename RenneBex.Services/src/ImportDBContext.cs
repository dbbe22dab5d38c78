/*
 * Entity Framework context for the SQLite database named by "PortfolioDb". It holds users,
 * activities and their predecessor, successor and resource rows, plus the task tables with their
 * links and UDF rows. It registers the same drop-and-recreate-on-model-change initializer as the
 * enterprise context.
 */
using RenneBex.Business.DBModels;
using SQLite.CodeFirst;
using System.Data.Entity;

namespace RenneBex.Services
{
    public class ImportDBContext : DbContext
    {
        public DbSet<User> Users { get; set; }
        public DbSet<Activities> Activities { get; set; }

        #region v7.0 released code
        /// <summary>
        /// Two families of link entities coexist: Predecessor, Successors and Resources here, and
        /// the *Table types below, each mapped to its own table.
        /// </summary>
        public DbSet<Predecessor> Predecessors { get; set; }
        public DbSet<Successors> Successors { get; set; }
        public DbSet<RenneBex.Business.DBModels.Resources> Resources { get; set; }
        #endregion
        public DbSet<TaskTable> Tasks { get; set; }
        public DbSet<PredecessorTable> TaskPredecessors { get; set; }
        public DbSet<SuccessorTable> TaskSuccessors { get; set; }
        public DbSet<ResourceTable> TaskResources { get; set; }
        public DbSet<UDFTable> TaskUdfs { get; set; }

        /// <summary>
        /// Entity Framework resolves "PortfolioDb" first against the named connection strings in
        /// configuration.
        /// </summary>
        public ImportDBContext()
            : base("PortfolioDb")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // Use SqliteCreateDatabaseIfNotExists<TestContext> if you want to Create database if not exists
            var sqliteConnectionInitializer = new SqliteDropCreateDatabaseWhenModelChanges<ImportDBContext>(modelBuilder);

            // Changing any entity type listed in this context rebuilds the database on the next
            // use, discarding its rows.
            Database.SetInitializer(sqliteConnectionInitializer);
        }


    }
}
