/*
 * Declares a generic data-access contract for any reference type T. Its query methods take
 * Expression filters, which a query provider can translate rather than run as delegates. Raw SQL
 * variants sit beside them.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq.Expressions;

namespace TorveTor.Core.Common
{
    /// <summary>
    /// Generic store contract implemented by SqliterRepository (its only user).
    /// </summary>
    public interface IRepository<T> where T : class
    {
        /// <summary>
        /// With params, callers can pass items one by one or as an array; calling with none passes
        /// an empty array.
        /// </summary>
        void DelBatch(params T[] list);
        void Delete(T entity);
        int ExcuteSql(string strSql, params object[] paras);
        T FirstOrDefault(Expression<Func<T, bool>> whereLambda);
        List<T> GetListBy(Expression<Func<T, bool>> whereLambda);
        List<T> GetListBy<TKey>(Expression<Func<T, bool>> whereLambda, Expression<Func<T, TKey>> orderLambda);
        List<T> GetListWithSql(string sql, params object[] parameters);
        T GetModel(Expression<Func<T, bool>> whereLambda);
        List<T> GetPagedList<TKey>(int pageIndex, int pageSize, Expression<Func<T, bool>> whereLambda, Expression<Func<T, TKey>> orderBy);
        /// <summary>
        /// Unlike the overload above, this one reports a row count through ref rowCount. Its isAsc
        /// parameter defaults to true when omitted.
        /// </summary>
        List<T> GetPagedList<TKey>(int pageIndex, int pageSize, ref int rowCount, Expression<Func<T, bool>> whereLambda, Expression<Func<T, TKey>> orderBy, bool isAsc = true);
        string GetString(string sql);
        void Insert(T entity);
        void InsertBatch(params T[] entities);
        /// <summary>
        /// Takes a System.Data.Linq DataContext and returns an IRepository&lt;T&gt;.
        /// </summary>
        IRepository<T> Instance(DataContext context);
        void ModifyBy(T model, Expression<Func<T, bool>> whereLambda, params string[] modifiedProNames);
        List<T> SqlQuery(string sql);
    }
}
