using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;
using DORVENEX.DAL.Entities;
using DORVENEX.DAL.Interfaces;

namespace DORVENEX.DAL.Services
{
    public class Repository<T> : IRepository<T> where T : BaseEntity, new()
    {
        #region members

        private readonly SQLiteConnection _connection;

        #endregion

        #region constructors

        public Repository(ISqLiteConnectionProvider sqLiteConnectionProvider)
        {
            _connection = sqLiteConnectionProvider.GetConnection();
            _connection.CreateTable<T>();
        }

        #endregion

        #region methods

        public T Get(long id)
        {
            return _connection.Table<T>().FirstOrDefault(item => item.Id == id);
        }

        public T GetSingleInstance()
        {
            // if there's no entity yet (e.g. first time installed), we create one
            var result = GetAll().FirstOrDefault();

            // only one entity of this type should ever be used, therefor we create a single instance
            if (result == null)
            {
                // create default instance
                result = new T();
                Save(result);
            }

            return result;
        }

        /// <summary>
        /// Retrieves all database entries
        /// </summary>
        /// <returns>IList<T></returns>
        public IList<T> GetAll()
        {
            return _connection.Table<T>().ToList();
        }

        /// <summary>
        /// Retrieves all database entries ordered by given field
        /// </summary>
        /// <param name="orderBy">Order by expression</param>
        /// <returns>IList<T></returns>
        public IList<T> GetAll<TValue>(Expression<Func<T, TValue>> orderBy)
        {
            return _connection.Table<T>().OrderBy(orderBy).ToList();
        }

        /// <summary>
        /// Retrieves all entries of this type, but in descending order
        /// </summary>
        /// <param name="orderBy">Order by expression</param>
        /// <returns>IList<T></returns>
        public IList<T> GetAllDesc<TValue>(Expression<Func<T, TValue>> orderBy)
        {
            return _connection.Table<T>().OrderByDescending(orderBy).ToList();
        }

        /// <summary>
        /// Retrieves all entries of this given table type
        /// </summary>
        /// <param name="where">Where expression</param>
        /// <returns>IList<T></returns>
        public IList<T> GetAll(Expression<Func<T, bool>> where)
        {
            return _connection.Table<T>().Where(where).ToList();
        }

        /// <summary>
        /// Retrieves all entries of this given table type and will sort them by the given order by expression 
        /// </summary>
        /// <param name="where">Where expression</param>
        /// <param name="orderBy">Order by expression</param>
        /// <returns>IList<T></returns>
        public IList<T> GetAll<TValue>(Expression<Func<T, bool>> where, Expression<Func<T, TValue>> orderBy)
        {
            return _connection.Table<T>().Where(where).OrderBy(orderBy).ToList();
        }

        /// <summary>
        /// Retrieves all entries of this given table type in descending order and will sort them by the given order by expression 
        /// </summary>
        /// <param name="where">Where expression</param>
        /// <param name="orderBy">Order by expression</param>
        /// <returns>IList<T></returns>
        public IList<T> GetAllDesc<TValue>(Expression<Func<T, bool>> where, Expression<Func<T, TValue>> orderBy)
        {
            return _connection.Table<T>().Where(where).OrderByDescending(orderBy).ToList();
        }

        /// <summary>
        /// Returns row count of all entries
        /// </summary>
        /// <returns>integer</returns>
        public int Count()
        {
            return _connection.Table<T>().Count();
        }

        /// <summary>
        /// Retrieves row count of entries limited by where expression 
        /// </summary>
        /// <returns>integer</returns>
        /// <param name="where">Where expression</param>        
        public int Count(Expression<Func<T, bool>> where)
        {
            return _connection.Table<T>().Count(where);
        }


        /// <summary>
        /// Removes an entry
        /// </summary>
        public void Remove(T data)
        {
            _connection.Delete(data);
        }

        /// <summary>
        /// Removes all entries of the table
        /// </summary>
        public void RemoveAll()
        {
            _connection.DeleteAll<T>();
        }

        /// <summary>
        /// Removes all entries, which are affected by the where expression
        /// </summary>
        public void RemoveAll(Expression<Func<T, bool>> where)
        {
            foreach (var item in GetAll(where))
            {
                Remove(item);
            }
        }

        /// <summary>
        /// Saves or updates an entry
        /// </summary>
        public void Save(T data)
        {
            if (data.Id > 0)
                _connection.Update(data);
            else
                _connection.Insert(data);
        }

        #endregion
    }
}
