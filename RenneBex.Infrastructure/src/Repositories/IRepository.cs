/*
 * Internal generic data-access contract for reference types: list by an optional predicate, fetch
 * one match, add, attach and delete.
 */
using System;
using System.Collections.Generic;

namespace RenneBex.Infrastructure.Repositories
{
    internal interface IRepository<T>
        where T : class
    {
        IEnumerable<T> GetAll(Func<T, bool> predicate = null);
        T Get(Func<T, bool> predicate);
        void Add(T entity);
        void Attach(T entity);
        void Delete(T entity);
    }
}
