/*
 * Generic data access contract for BaseEntity tables, covering counts, fetch by Id or filter,
 * ordered lists, save and remove. The new() constraint lets implementations create default rows.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DORVENEX.DAL.Entities;

namespace DORVENEX.DAL.Interfaces
{
    public interface IRepository<T> where T : BaseEntity, new()
    {
        int Count();
        int Count(Expression<Func<T, bool>> where);

        T Get(long id);

        /// <summary>
        /// The implementation returns the first row, and inserts a default new T when the table is
        /// empty.
        /// </summary>
        T GetSingleInstance();

        IList<T> GetAll();
        IList<T> GetAll<TValue>(Expression<Func<T, TValue>> orderBy);
        IList<T> GetAllDesc<TValue>(Expression<Func<T, TValue>> orderBy);
        IList<T> GetAll(Expression<Func<T, bool>> where);
        IList<T> GetAll<TValue>(Expression<Func<T, bool>> where, Expression<Func<T, TValue>> orderBy);
        IList<T> GetAllDesc<TValue>(Expression<Func<T, bool>> where, Expression<Func<T, TValue>> orderBy);

        void Save(T data);
        void Remove(T data);
        void RemoveAll();
        void RemoveAll(Expression<Func<T, bool>> where);
    }
}
