/*
 * Entity Framework context for a SQLite database reached through the "EnterpriseDb" name, exposing
 * project, task, WBS, activity type, organizer and task link tables. When the model is built, it
 * registers an initializer that drops and recreates the database whenever the model changes.
 */
using RenneBex.Business.DBModels;
using SQLite.CodeFirst;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SQLite;

namespace RenneBex.Services
{
    public class EnterpriseDBContext : DbContext
    {
        public DbSet<ProjectTable> Projects { get; set; }
        public DbSet<TaskTable> Tasks { get; set; }
        public DbSet<ProjWbsTable> WBS { get; set; }
        public DbSet<ActvTypeTable> ActvType { get; set; }

        public DbSet<Organizer> Organizers { get; set; }
        public DbSet<OrganizerUser> OrganizerUsers { get; set; }
        public DbSet<OrganizerUserProjectRel> OrganizerUserProjectRels { get; set; }

        public DbSet<PredecessorTable> TaskPredecessors { get; set; }
        public DbSet<SuccessorTable> TaskSuccessors { get; set; }
        public DbSet<ResourceTable> TaskResources { get; set; }

        /// <summary>
        /// Entity Framework resolves this name, first against the named connection strings in
        /// configuration.
        /// </summary>
        public EnterpriseDBContext()
            : base("EnterpriseDb")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // Use SqliteCreateDatabaseIfNotExists<TestContext> if you want to Create database if not exists
            var sqliteConnectionInitializer = new SqliteDropCreateDatabaseWhenModelChanges<EnterpriseDBContext>(modelBuilder);

            // Because this initializer drops the database when the mapped classes change, any
            // change to these DbSets or their entity types discards the stored data on the next
            // use.
            Database.SetInitializer(sqliteConnectionInitializer);
        }
    }
}
