using System;
using System.Data.Entity;
using System.Linq;

namespace TorveTor.DataAccess.CookbookOrder
{
    public partial class SQLiteDataContext
    {
        /// <summary>
        /// The configurations make many columns NOT NULL, while the program's own code builds rows that leave
        /// most of them unset (e.g. the bill lines of the relay's and the waiters' orders): before saving, a
        /// required column the row leaves null gets its column default, "" for text and 0 for a number.
        /// </summary>
        public override int SaveChanges()
        {
            foreach (var entry in ChangeTracker.Entries().Where(e => e.State == EntityState.Added || e.State == EntityState.Modified).ToList())
            {
                foreach (var error in entry.GetValidationResult().ValidationErrors)
                {
                    var property = entry.Entity.GetType().GetProperty(error.PropertyName);
                    if (property == null || property.GetValue(entry.Entity) != null) continue;
                    var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(entry.Entity, type == typeof(string) ? "" : type.IsValueType ? Activator.CreateInstance(type) : null);
                }
            }
            return base.SaveChanges();
        }
    }
}
