// Stand-in for SQLite.CodeFirst (SqliteCreateDatabaseIfNotExists<TContext>), which is not served.
// Only what DbInitializer uses: built with a DbModelBuilder, it creates one table per entity set of
// that builder's model when the SQLite database holds no table yet, and otherwise leaves it alone.
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace SQLite.CodeFirst
{
    public class SqliteCreateDatabaseIfNotExists<TContext> : IDatabaseInitializer<TContext> where TContext : DbContext
    {
        private readonly DbModelBuilder modelBuilder;

        public SqliteCreateDatabaseIfNotExists(DbModelBuilder modelBuilder)
        {
            this.modelBuilder = modelBuilder;
        }

        public void InitializeDatabase(TContext context)
        {
            var database = context.Database;
            if (database.SqlQuery<long>("SELECT count(*) FROM sqlite_master WHERE type = 'table'").Single() > 0)
                return;
            var model = modelBuilder.Build(database.Connection);
            foreach (var set in model.StoreModel.Container.EntitySets)
            {
                var keys = set.ElementType.KeyProperties.Select(p => p.Name).ToList();
                var columns = set.ElementType.Properties.Select(p => Quote(p.Name) + " "
                    + (p.IsStoreGeneratedIdentity && keys.Count == 1 ? "INTEGER PRIMARY KEY AUTOINCREMENT" : p.TypeName)
                    + (p.Nullable ? "" : " NOT NULL")).ToList();
                if (!set.ElementType.Properties.Any(p => p.IsStoreGeneratedIdentity && keys.Count == 1))
                    columns.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(Quote)) + ")");
                database.ExecuteSqlCommand("CREATE TABLE " + Quote(set.Table ?? set.Name) + " (" + string.Join(", ", columns) + ")");
            }
        }

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    }
}
