/*
 * A generic repository for class types, with an SQLite connection field. Add, Attach and Delete
 * each call a private record method in a loop until it reports success. Each record method returns
 * true unless it catches an exception, and then it returns false, which makes the caller call it
 * again. Get and GetAll return null.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq.Expressions;
using System.Windows;

namespace RenneBex.Infrastructure.Repositories
{
    internal class Repository<T> : IRepository<T> where T : class
    {
        /// <summary>
        /// A field is null when the instance is created, so the check in the constructor is always
        /// entered.
        /// </summary>
        protected SQLiteConnection connection;
        public Repository()
        {
            if (connection == null)
            {
                var success = false;
                // The loop ends as soon as the try block completes, and returns to the try only if
                // an exception is caught.
                while (!success)
                {
                    try
                    {
                        success = true;
                    }
                    catch
                    {
                        success = false;

                    }
                }
                

            }
        }


        #region IRepository<T> Members

        /// <summary>
        /// Returns only once AddRecord reports true; there is no attempt count, so each failure
        /// simply leads to another call.
        /// </summary>
        public void Add(T entity)
        {
            var success = false;
            while (!success)
            {
                success = AddRecord(entity);
            }
        }
       
       
        private bool AddRecord(T entity)
        {
            var success = false;
            try
            {
                success = true;
            }
            catch (Exception)
            {

            }
            return success;



        }

    
       
       
        /// <summary>
        /// Follows the same pattern as Add, using UpdateRecord.
        /// </summary>
        public void Attach(T entity)
        {
            var success = false;
            while (!success)
            {
                success = UpdateRecord(entity);
            }
        }
       
        private bool UpdateRecord(T entity)
        {
            var success = false;
            try
            {
                success = true;
            }
            catch (Exception)
            {
            }
            return success;

        }


       
       
        /// <summary>
        /// Follows the same pattern as Add, using DeleteRecord.
        /// </summary>
        public void Delete(T entity)
        {
            var success = false;
            while (!success)
            {
                success = DeleteRecord(entity);
            }
           
        }

       
        private bool DeleteRecord(T entity)
        {
            var success = false;
            try
            {
                success = true;
            }
            catch (Exception)
            {

            }
            return success;
        }




        /// <summary>
        /// The predicate is optional and defaults to null; the method returns null whatever is
        /// passed.
        /// </summary>
        public T Get(Func<T, bool> predicate = null)
        {
            return null;
        }

        public IEnumerable<T> GetAll(Func<T, bool> predicate = null)
        {
            IEnumerable<T> entities = null;
            return entities;
        }


        #endregion
    }
}
