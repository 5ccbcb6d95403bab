using System;
using System.Collections;
using System.Collections.Generic;


namespace System.Collections.Generic
{
    /// <summary>
    /// Class that manages N list of values and maintains a hash table with the 
    /// key stored also in each value. 
    /// 
    /// </summary>
    public class ListSyncDictionary<KeyT, ValueT> : IDictionary<KeyT, ValueT>
    {
        /// <summary>
        /// dictionary maps key to value; containers maps key to the list holding it. Both are
        /// updated together and always have the same keys.
        /// </summary>
        protected IDictionary<KeyT, ValueT> dictionary;
        protected Dictionary<KeyT, HashSyncList<KeyT, ValueT>> containers;

        protected string keyProperty;
        
        public ListSyncDictionary(string keyProperty)
        {
            dictionary = new Dictionary<KeyT, ValueT>();
            containers = new Dictionary<KeyT, HashSyncList<KeyT, ValueT>>();
            this.keyProperty = keyProperty;
        }

        internal virtual void InternalAdd(KeyT key, ValueT value, HashSyncList<KeyT, ValueT> source)
        {
            // The source argument is unused here; subclasses can override CanBeAdded to use it.
            if ( ! CanBeAdded(key, source) )
                throw new ArgumentException("There already are an elment with this key.");

            dictionary.Add(key, value);
            containers.Add(key, source);
        }


        /// <summary>
        /// Removing a missing key is a no-op, leaving the list unchanged.
        /// </summary>
        internal virtual void InternalRemove(KeyT key, HashSyncList<KeyT, ValueT> source)
        {
            dictionary.Remove(key);
            containers.Remove(key);
        }

        internal virtual bool CanBeAdded(KeyT key, HashSyncList<KeyT, ValueT> source)
        {
            return ! dictionary.ContainsKey(key);
        }


        /// <summary>
        /// Each list shares this dictionary; a key may live in only one list at a time.
        /// </summary>
        public HashSyncList<KeyT, ValueT> NewList()
        {
            return new HashSyncList<KeyT, ValueT>(this, keyProperty);

        }

        public virtual HashSyncList<KeyT, ValueT> GetContainer(KeyT key)
        {

            if (containers.ContainsKey(key))
            {
                return containers[key];
            }
            else throw new ArgumentException("The element is not present.");

        }

        #region IDictionary<KeyT,ValT> Members

        /// <summary>
        /// Values enter only through a list, so direct adds are refused.
        /// </summary>
        public void Add(KeyT key, ValueT value)
        {
            throw new InvalidOperationException("Not Support. Read only.");
        }


        public bool ContainsKey(KeyT key)
        {
            return dictionary.ContainsKey(key);
        }


        public ICollection<KeyT> Keys
        {
            // Returns a read-only snapshot; later changes are not reflected.
            get { return new List<KeyT>(dictionary.Keys).AsReadOnly(); }
        }


        public virtual bool Remove(KeyT key)
        {
            // Removing goes through the owning list so the list, the hash and the removal event
            // stay in step.
            return containers.ContainsKey(key) && containers[key].Remove(dictionary[key]);
        }


        public bool TryGetValue(KeyT key, out ValueT value)
        {
            return dictionary.TryGetValue(key, out value);
        }


        public ICollection<ValueT> Values
        {
            get { return (new List<ValueT>(dictionary.Values)).AsReadOnly(); }
        }


        public ValueT this[KeyT key]
        {
            get { return dictionary[key]; }
            set { throw new InvalidOperationException("Not Support. Read only."); }
        }

        #endregion

        #region ICollection<KeyValuePair<KeyT,ValT>> Members

        public void Add(KeyValuePair<KeyT, ValueT> item)
        {
            throw new InvalidOperationException("Not Support. Read only.");
        }


        /// <summary>
        /// Containers are collected first because clearing a list changes the containers
        /// dictionary, which would break its enumeration.
        /// </summary>
        public virtual void Clear()
        {
            // First of all, we have to enumerate all the lists that we have
            // asignated as conainers in the hash. As multiple keys could 
            // have as a container the same list, we have to make sure we 
            // wont clear the same list twice, coz when we clear a list, 
            // we clear it also in the hash.
            ISet<HashSyncList<KeyT, ValueT>> containersToClear = new HashSet<HashSyncList<KeyT, ValueT>>();

            // first enumerate all of them, not clearing as we go trough it, just
            // collect them in a set.
            foreach ( HashSyncList<KeyT, ValueT> container in containers.Values)
                if (! containersToClear.Contains(container))
                    containersToClear.Add(container);

            // Clear them, one by one        
            foreach (HashSyncList<KeyT, ValueT> container in containersToClear)
                container.Clear();
        }


        public bool Contains(KeyValuePair<KeyT, ValueT> item)
        {
            return dictionary.Contains(item);
        }


        public void CopyTo(KeyValuePair<KeyT, ValueT>[] array, int arrayIndex)
        {
            dictionary.CopyTo(array, arrayIndex);
        }


        public int Count
        {
            get { return dictionary.Count; }
        }


        /// <summary>
        /// True although Remove and Clear work; only adding directly is refused.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }


        public bool Remove(KeyValuePair<KeyT, ValueT> item)
        {
            return Remove(item.Key);
        }

        #endregion

        #region IEnumerable<KeyValuePair<KeyT,ValT>> Members

        public IEnumerator<KeyValuePair<KeyT, ValueT>> GetEnumerator()
        {
            return dictionary.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return dictionary.GetEnumerator();
        }

        #endregion
    }
}
