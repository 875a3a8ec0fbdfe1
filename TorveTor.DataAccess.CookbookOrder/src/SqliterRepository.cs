/*
 * Generic LINQ to SQL repository over a System.Data.Linq DataContext, not the EF context.
 * Instance(context) must be called first to set the context; until then every member fails with a
 * null reference. Insert, delete and modify operations call SubmitChanges immediately, so each
 * call is its own save. Query methods run at once and return materialized lists or single items.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using TorveTor.Core.Common;

namespace TorveTor.DataAccess.CookbookOrder
{
    public class SqliterRepository<T> : IRepository<T> where T : class
    {
        /// <summary>
        /// Set only by Instance(). Every operation goes through it, so rebinding it changes which
        /// database all later calls hit.
        /// </summary>
        private DataContext _context;

        /// <summary>
        /// Fetches the table from the context on every access instead of caching it.
        /// </summary>
        public Table<T> Table
        {
            get { return _context.GetTable<T>(); }
        }

        /// <summary>
        /// The entities must be tracked by this same context, for example loaded through it, or
        /// LINQ to SQL cannot delete them.
        /// </summary>
        public void DelBatch(params T[] list)
        {
            Table.DeleteAllOnSubmit(list);
            _context.SubmitChanges();
        }

        public void Delete(T entity)
        {
            DelBatch(new T[] { entity });
        }

        /// <summary>
        /// SQL placeholders are {0}, {1} and so on, filled from paras as command parameters.
        /// Returns the affected row count.
        /// </summary>
        public int ExcuteSql(string strSql, params object[] paras)
        {
            return _context.ExecuteCommand(strSql, paras);
        }

        public T FirstOrDefault(Expression<Func<T, bool>> whereLambda)
        {
            return Table.FirstOrDefault(whereLambda);
        }

        public List<T> GetListBy(Expression<Func<T, bool>> whereLambda)
        {
            return Table.Where(whereLambda).ToList();
        }

        /// <summary>
        /// Sorts ascending only.
        /// </summary>
        public List<T> GetListBy<TKey>(Expression<Func<T, bool>> whereLambda, Expression<Func<T, TKey>> orderLambda)
        {
            return Table.Where(whereLambda).OrderBy(orderLambda).ToList();
        }

        public List<T> GetListWithSql(string sql, params object[] parameters)
        {
            return _context.ExecuteQuery<T>(sql, parameters).ToList();
        }

        public T GetModel(Expression<Func<T, bool>> whereLambda)
        {
            return Table.Where(whereLambda).FirstOrDefault();
        }

        /// <summary>
        /// pageIndex is 1-based. For example, pageIndex 3 with pageSize 20 skips 40 rows and takes
        /// the next 20, and pageIndex 0 gives a negative skip.
        /// </summary>
        public List<T> GetPagedList<TKey>(int pageIndex, int pageSize, Expression<Func<T, bool>> whereLambda, Expression<Func<T, TKey>> orderBy)
        {
            return Table.Where(whereLambda).OrderBy(orderBy).Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList();
        }

        public List<T> GetPagedList<TKey>(int pageIndex, int pageSize, ref int rowCount, Expression<Func<T, bool>> whereLambda, Expression<Func<T, TKey>> orderBy, bool isAsc = true)
        {
            // rowCount is the number of filtered rows before paging, so callers can compute the
            // page count.
            rowCount = Table.Where(whereLambda).Count();
            if (isAsc)
            {
                // Ordering is applied before filtering here, which returns the same rows as
                // filtering first.
                return Table.OrderBy(orderBy).Where(whereLambda).Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList();
            }
            return Table.OrderByDescending(orderBy).Where(whereLambda).Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList();
        }

        /// <summary>
        /// Returns the first value of the first result row, or null when the query returns no rows.
        /// </summary>
        public string GetString(string sql)
        {
            return _context.ExecuteQuery<string>(sql, new object[0]).FirstOrDefault();
        }

        public void Insert(T entity)
        {
            InsertBatch(new T[] { entity });
        }

        public void InsertBatch(params T[] entities)
        {
            Table.InsertAllOnSubmit(entities);
            _context.SubmitChanges();
        }

        /// <summary>
        /// Returns this same object, so calls can chain, as in repo.Instance(ctx).Insert(x).
        /// </summary>
        public IRepository<T> Instance(DataContext context)
        {
            _context = context;
            return this;
        }

        /// <summary>
        /// Loads every matching row, copies each named property's value from model onto all of
        /// them, then saves once. Names are matched case-sensitively against public instance
        /// properties, and unknown names are skipped. For example, naming "Remark" with a filter
        /// matching three rows sets model.Remark on all three.
        /// </summary>
        public void ModifyBy(T model, Expression<Func<T, bool>> whereLambda, params string[] modifiedProNames)
        {
            List<T> listModifing = Table.Where(whereLambda).ToList();
            List<PropertyInfo> listPros = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public).ToList();
            Dictionary<string, PropertyInfo> dictPros = new Dictionary<string, PropertyInfo>();
            listPros.ForEach(p =>
            {
                if (modifiedProNames.Contains(p.Name))
                {
                    dictPros.Add(p.Name, p);
                }
            });
            foreach (string proName in modifiedProNames)
            {
                if (dictPros.ContainsKey(proName))
                {
                    PropertyInfo proInfo = dictPros[proName];
                    object newValue = proInfo.GetValue(model, null);
                    foreach (T item in listModifing)
                    {
                        proInfo.SetValue(item, newValue, null);
                    }
                }
            }
            _context.SubmitChanges();
        }

        /// <summary>
        /// Runs sql as given with no parameters and maps the result columns to T by name.
        /// </summary>
        public List<T> SqlQuery(string sql)
        {
            return _context.ExecuteQuery<T>(sql, new object[0]).ToList();
        }
    }
}
