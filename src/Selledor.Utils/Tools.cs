using System;
using System.Collections.Generic;

namespace Selledor.Utils
{
    /// <summary>
    /// Helpers over collections and nullable values.
    /// </summary>
    public static class Tools
    {
        public static void AddAll<T>(ICollection<T> target, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                target.Add(item);
            }
        }

        /// <summary>
        /// True when every one of the items is in the collection.
        /// </summary>
        public static bool ContainsAll<T>(ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                if (!collection.Contains(item))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool Exists<T>(IEnumerable<T> collection, Predicate<T> match)
        {
            foreach (T item in collection)
            {
                if (match(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first item that matches, or the type's default when none does.
        /// </summary>
        public static T FindFirst<T>(IEnumerable<T> collection, Predicate<T> match)
        {
            foreach (T item in collection)
            {
                if (match(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Removes every item that matches and gives how many were removed.
        /// </summary>
        public static int RemoveAll<T>(ICollection<T> collection, Predicate<T> match)
        {
            List<T> toRemove = new List<T>();
            foreach (T item in collection)
            {
                if (match(item))
                {
                    toRemove.Add(item);
                }
            }
            foreach (T item in toRemove)
            {
                collection.Remove(item);
            }
            return toRemove.Count;
        }

        public static bool AllNulls(params object[] values)
        {
            foreach (object value in values)
            {
                if (value != null)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool SomeNull(params object[] values)
        {
            foreach (object value in values)
            {
                if (value == null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A hash code combining the values, where a null value counts as zero.
        /// </summary>
        public static int NulleableHashCode(params object[] values)
        {
            int hash = 17;
            foreach (object value in values)
            {
                hash = unchecked(hash * 31 + (value == null ? 0 : value.GetHashCode()));
            }
            return hash;
        }
    }
}
