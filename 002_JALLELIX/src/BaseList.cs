/*
 * Wraps a List<T> so callers can add, clear, read by index, count and filter with a predicate, but
 * cannot remove single items or replace an item at an index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Object = System.Object;

namespace JALLELIX
{
    public class BaseList<T> where T : class
    {
        private List<T> list;
        #region メンバー

        public BaseList()
        {
            list = new List<T>();
        }

        public T this[int i]
        {
            get
            {
                return list[i];
            }
        }

        public int Count
        {
            get
            {
                if (this.list == null)
                {
                    return 0;
                }

                return this.list.Count();
            }
        }

        public virtual void Add(T data)
        {
            list.Add(data);
        }

        public void Clear()
        {
            this.list.Clear();
        }

        /// <summary>
        /// The LINQ Where result is deferred, so it reads the live list when enumerated; items
        /// added or cleared before then change what it yields.
        /// </summary>
        public IEnumerable<T> Where(Func<T, bool> predicate)
        {
            return this.list.Where(predicate);
        }

        #endregion
    }
}
