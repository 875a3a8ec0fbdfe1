// Stand-in for System.Data.SQLite.EF6.Migrations (SQLiteMigrationSqlGenerator), which is not served.
// Turns the migration operations EF6 emits for an automatic migration into SQLite statements:
// CreateTable, AddColumn, DropTable, CreateIndex, DropIndex, RenameTable, RenameColumn, Sql and the
// __MigrationHistory rows (HistoryOperation insert trees). Schema prefixes ("dbo.") are dropped, since
// SQLite has no schemas. Values in history rows become SQL literals, as migration scripts need.
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;
using System.Text;

namespace System.Data.SQLite.EF6.Migrations
{
    public class SQLiteMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            var statements = new List<MigrationStatement>();
            foreach (var operation in migrationOperations)
                statements.AddRange(Generate(operation).Select(sql => new MigrationStatement { Sql = sql }));
            return statements;
        }

        private IEnumerable<string> Generate(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation op:
                    yield return CreateTable(op);
                    break;
                case AddColumnOperation op:
                    yield return "ALTER TABLE " + Table(op.Table) + " ADD COLUMN " + Column(op.Column, false, true);
                    break;
                case DropTableOperation op:
                    yield return "DROP TABLE " + Table(op.Name);
                    break;
                case CreateIndexOperation op:
                    yield return "CREATE " + (op.IsUnique ? "UNIQUE " : "") + "INDEX " + Index(op.Table, op.Name) + " ON "
                        + Table(op.Table) + " (" + string.Join(", ", op.Columns.Select(Quote)) + ")";
                    break;
                case DropIndexOperation op:
                    yield return "DROP INDEX " + Index(op.Table, op.Name);
                    break;
                case RenameTableOperation op:
                    yield return "ALTER TABLE " + Table(op.Name) + " RENAME TO " + Table(op.NewName);
                    break;
                case RenameColumnOperation op:
                    yield return "ALTER TABLE " + Table(op.Table) + " RENAME COLUMN " + Quote(op.Name) + " TO " + Quote(op.NewName);
                    break;
                case SqlOperation op:
                    yield return op.Sql;
                    break;
                case HistoryOperation op:
                    foreach (var tree in op.CommandTrees)
                        yield return Insert(tree);
                    break;
                default:
                    throw new NotSupportedException("SQLite migrations do not support " + operation.GetType().Name + ".");
            }
        }

        private string CreateTable(CreateTableOperation op)
        {
            var keys = op.PrimaryKey?.Columns ?? new List<string>();
            // An identity key is SQLite's rowid alias ("INTEGER PRIMARY KEY AUTOINCREMENT") and then
            // carries the key itself; any other key is a table constraint.
            bool inlineKey = keys.Count == 1 && op.Columns.Any(c => c.Name == keys[0] && c.IsIdentity);
            var parts = op.Columns.Select(c => Column(c, inlineKey && c.Name == keys[0], false)).ToList();
            if (keys.Count > 0 && !inlineKey)
                parts.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(Quote)) + ")");
            return "CREATE TABLE " + Table(op.Name) + " (" + string.Join(", ", parts) + ")";
        }

        private string Column(ColumnModel column, bool identityKey, bool adding)
        {
            if (identityKey)
                return Quote(column.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL";
            var sql = new StringBuilder(Quote(column.Name) + " " + StoreType(column));
            bool nullable = column.IsNullable ?? true;
            if (!nullable)
                sql.Append(" NOT NULL");
            if (column.DefaultValueSql != null)
                sql.Append(" DEFAULT (" + column.DefaultValueSql + ")");
            else if (column.DefaultValue != null)
                sql.Append(" DEFAULT " + Literal(column.DefaultValue));
            else if (adding && !nullable)
                // SQLite refuses to add a NOT NULL column without a default; existing rows get the CLR default.
                sql.Append(" DEFAULT " + Literal(column.ClrDefaultValue));
            return sql.ToString();
        }

        private static string StoreType(ColumnModel column)
        {
            string type = column.StoreType;
            if (type == null)
            {
                switch (column.Type)
                {
                    case PrimitiveTypeKind.Binary: type = "blob"; break;
                    case PrimitiveTypeKind.Boolean: type = "bit"; break;
                    case PrimitiveTypeKind.Byte: type = "tinyint"; break;
                    case PrimitiveTypeKind.SByte:
                    case PrimitiveTypeKind.Int16: type = "smallint"; break;
                    case PrimitiveTypeKind.Int32: type = "int"; break;
                    case PrimitiveTypeKind.Int64: type = "integer"; break;
                    case PrimitiveTypeKind.Single: type = "real"; break;
                    case PrimitiveTypeKind.Double: type = "float"; break;
                    case PrimitiveTypeKind.Decimal: type = "decimal"; break;
                    case PrimitiveTypeKind.DateTime: type = "datetime"; break;
                    case PrimitiveTypeKind.DateTimeOffset: type = "datetimeoffset"; break;
                    case PrimitiveTypeKind.Time: type = "time"; break;
                    case PrimitiveTypeKind.Guid: type = "uniqueidentifier"; break;
                    default: type = "nvarchar"; break;
                }
            }
            if (type == "decimal" || type == "numeric")
                return type + "(" + (column.Precision ?? 18) + ", " + (column.Scale ?? 2) + ")";
            if (column.MaxLength < int.MaxValue && (type.EndsWith("char") || type.EndsWith("binary")))
                return type + "(" + column.MaxLength + ")";
            return type;
        }

        private static string Insert(DbModificationCommandTree tree)
        {
            var insert = tree as DbInsertCommandTree;
            if (insert == null)
                throw new NotSupportedException("SQLite migrations only write history rows, not " + tree.GetType().Name + ".");
            var set = ((DbScanExpression)insert.Target.Expression).Target;
            var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
            return "INSERT INTO " + Quote(set.Table ?? set.Name)
                + " (" + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))) + ")"
                + " VALUES (" + string.Join(", ", clauses.Select(c => Literal((c.Value as DbConstantExpression)?.Value))) + ")";
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case null: return "NULL";
                case bool b: return b ? "1" : "0";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case byte[] bytes: return "X'" + string.Concat(bytes.Select(x => x.ToString("X2"))) + "'";
                case Guid g: return Literal(g.ToByteArray());
                case DateTime d: return "'" + d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "'";
                case DateTimeOffset d: return "'" + d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture) + "'";
                case TimeSpan t: return "'" + t.ToString("c", CultureInfo.InvariantCulture) + "'";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return Literal(value.ToString());
            }
        }

        // "dbo.FoodInfo" -> "FoodInfo": SQLite knows no schemas.
        private static string Table(string name) => Quote(name.Substring(name.IndexOf('.') + 1));

        // SQLite index names are unique per database, EF's ("IX_Column") only per table.
        private static string Index(string table, string name) => Quote(table.Substring(table.IndexOf('.') + 1) + "_" + name);

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    }
}
