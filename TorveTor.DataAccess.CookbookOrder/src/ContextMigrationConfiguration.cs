/*
 * Sets up Entity Framework migrations for SQLiteDataContext so schema changes apply automatically,
 * even ones that drop data, with SQL generated for SQLite.
 */
using System.Data.Entity.Migrations;
using System.Data.SQLite.EF6.Migrations;

namespace TorveTor.DataAccess.CookbookOrder
{
    internal sealed class ContextMigrationConfiguration : DbMigrationsConfiguration<SQLiteDataContext>
    {
        public ContextMigrationConfiguration()
        {
            AutomaticMigrationsEnabled = true;
            AutomaticMigrationDataLossAllowed = true;
            SetSqlGenerator("System.Data.SQLite", new SQLiteMigrationSqlGenerator());
        }
    }
}
