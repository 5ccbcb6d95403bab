/*
 * Read-only view over another IDictionary. The wrapped dictionary is held, not copied, so lookups,
 * Count, Contains and enumeration always reflect its current contents. Every mutating member
 * throws InvalidOperationException, including the indexer setter, Clear, and both Add and Remove
 * overloads. IsReadOnly reports true whatever the wrapped dictionary says.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Collections.Generic
{
    public class ReadOnlyDictionary<KeyT, ValueT>
        : IDictionary<KeyT, ValueT>
    {
        private IDictionary<KeyT, ValueT> dictionary;

        public ReadOnlyDictionary(IDictionary<KeyT, ValueT> dictionary)
        {
            // A null argument is accepted here. The first member that then reads the dictionary
            // fails with NullReferenceException.
            this.dictionary = dictionary;
        }
        
        #region IDictionary<KeyT,ValueT> Members

        public void Add(KeyT key, ValueT value)
        {
            throw new InvalidOperationException("Not Support. Read only.");
        }

        public bool ContainsKey(KeyT key)
        {
            return this.dictionary.ContainsKey(key);
        }

        public ICollection<KeyT> Keys
        {
            get
            {
                // Each call builds a new list from the current keys, so every access costs time
                // proportional to Count. The returned collection does not follow later changes to
                // the wrapped dictionary, and attempts to change it throw NotSupportedException.
                return (new List<KeyT>(dictionary.Keys)).AsReadOnly();
            }
        }

        public bool Remove(KeyT key)
        {
            throw new InvalidOperationException("Not Support. Read only.");
        }

        public bool TryGetValue(KeyT key, out ValueT value)
        {
            return this.dictionary.TryGetValue(key, out value);
        }

        public ICollection<ValueT> Values
        {
            get
            {
                return (new List<ValueT>(dictionary.Values)).AsReadOnly();
            }
        }

        public ValueT this[KeyT key]
        {
            get
            {
                // Missing keys behave as in the wrapped dictionary's indexer, which for Dictionary
                // is a KeyNotFoundException. Use TryGetValue to check for a key without an
                // exception.
                return dictionary[key];
            }
            set
            {
                throw new InvalidOperationException("Not Support. Read only.");
            }
        }

        #endregion

        #region ICollection<KeyValuePair<KeyT,ValueT>> Members

        public void Add(KeyValuePair<KeyT, ValueT> item)
        {
            throw new InvalidOperationException("Not Support. Read only.");
        }

        public void Clear()
        {
            throw new InvalidOperationException("Not Support. Read only.");
        }

        public bool Contains(KeyValuePair<KeyT, ValueT> item)
        {
            return this.dictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<KeyT, ValueT>[] array, int arrayIndex)
        {
            this.dictionary.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return this.dictionary.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public bool Remove(KeyValuePair<KeyT, ValueT> item)
        {
            throw new InvalidOperationException("Not Support. Read only.");
        }
        #endregion

        #region IEnumerable<KeyValuePair<KeyT,ValueT>> Members

        public IEnumerator<KeyValuePair<KeyT, ValueT>> GetEnumerator()
        {
            // Changing the wrapped dictionary while this enumerator is in use follows the wrapped
            // type's rules. For Dictionary, the next MoveNext throws InvalidOperationException.
            return this.dictionary.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)dictionary).GetEnumerator();
        }

        #endregion
    }
}
