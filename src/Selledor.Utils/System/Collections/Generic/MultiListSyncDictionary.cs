using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Collections.Generic
{
    /// <summary>
    /// This clase represents a Dictionary that is syncronized with many List. The
    /// items are commons but each instance must assimilate the requered interface:
    /// KeyProperty
    /// This dictionary is NOT a collection too. There are not Add or Remove or at least
    /// should be used carefoully. Those collections could be only modified using the
    /// "father" collections. This way the id ensures the integrity of the list.
    /// </summary>
    public class MultiListSyncDictionary<KeyT, ValueT>
        : ListSyncDictionary<KeyT, ValueT>
    {
        /// <summary>
        /// The list of list associated by each key
        /// </summary>
        protected Dictionary<KeyT, List<HashSyncList<KeyT, ValueT>>> listsAssoc;

        /// <summary>
        /// Each key maps to every HashSyncList that currently holds it; the value stays in the
        /// shared dictionary until the last of those lists lets it go.
        /// </summary>
        public MultiListSyncDictionary(string keyProperty)
            : base(keyProperty)
        {
            listsAssoc = new Dictionary<KeyT, List<HashSyncList<KeyT, ValueT>>>();
        }

        internal override bool CanBeAdded(KeyT key, HashSyncList<KeyT, ValueT> source)
        {
            // A key may be shared by several lists, but the same list may hold it only once.
            return !listsAssoc.ContainsKey(key) || !listsAssoc[key].Contains(source);
        }

        internal override void InternalAdd(KeyT key, ValueT value, HashSyncList<KeyT, ValueT> source)
        {
            if (!CanBeAdded(key, source))
            {
                throw new ArgumentException("There already are an elment with this key.");
            }
            // A later list adding an existing key overwrites the stored value, so all lists
            // holding the key share the last value added.
            this.dictionary[key] = value;

            if (!listsAssoc.ContainsKey(key))
            {
                listsAssoc[key] = new List<HashSyncList<KeyT, ValueT>>();
            }

            listsAssoc[key].Add(source);
        }

        internal override void InternalRemove(KeyT key, HashSyncList<KeyT, ValueT> source)
        {
            if (listsAssoc.ContainsKey(key))
            {
                // The key and value are dropped only when no list holds the key any more, so
                // removing from one list leaves it visible through the others.
                listsAssoc[key].Remove(source);

                if (listsAssoc[key].Count == 0)
                {
                    listsAssoc.Remove(key);
                    dictionary.Remove(key);
                }
            }
        }

        /// <summary>
        /// Clears every associated list.
        /// </summary>
        public override void Clear()
        {
            // The keys are copied first because each list's Clear calls back into InternalRemove,
            // which changes listsAssoc while it is being walked.
            KeyT[] keys = new KeyT[listsAssoc.Keys.Count];
            listsAssoc.Keys.CopyTo(keys, 0);

            foreach (KeyT key in keys)
            {
                // An earlier list's Clear may already have emptied this key's entry, so it is
                // checked again.
                if (listsAssoc.ContainsKey(key))
                {
                    // This is a snapshot for the same reason: clearing a list removes it from
                    // listsAssoc[key].
                    HashSyncList<KeyT, ValueT>[] lv = listsAssoc[key].ToArray();
                    foreach (HashSyncList<KeyT, ValueT> l in lv)
                    {
                        l.Clear();
                    }
                }
            }
        }

        public override bool Remove(KeyT key)
        {
            bool removed = false;
            if (listsAssoc.ContainsKey(key))
            {
                // The lists are copied because each Remove calls back into InternalRemove and
                // shrinks this list.
                HashSyncList<KeyT, ValueT>[] lv = listsAssoc[key].ToArray();
                foreach (HashSyncList<KeyT, ValueT> l in lv)
                {
                    // The result is true if any list removed the item; a later false result does
                    // not overwrite an earlier true.
                    removed = l.Remove(dictionary[key]) ? true : removed;
                }
            }

            return removed;
        }

        /// <summary>
        /// Gets the container hash list. If there is more than one list the first one is
        /// returned.
        /// </summary>
        public override HashSyncList<KeyT, ValueT> GetContainer(KeyT key)
        {
            if (listsAssoc.ContainsKey(key))
            {
                // The entry always holds at least one list, because InternalRemove drops the key
                // once its list count reaches zero.
                return listsAssoc[key][0];
            }
            else
            {
                throw new ArgumentException("The element is not present.");
            }
        }

        /// <summary>
        /// Returns all the contianers list for an specific key.
        /// </summary>
        public IList<HashSyncList<KeyT, ValueT>> GetContainers(KeyT key)
        {
            if (listsAssoc.ContainsKey(key))
            {
                // The returned view is read-only but live, so later adds and removes show through
                // it.
                return listsAssoc[key].AsReadOnly();
            }
            else
            {
                // An unknown key gives an empty list instead of throwing, unlike GetContainer.
                return (new List<HashSyncList<KeyT, ValueT>>()).AsReadOnly();
            }
        }
    }
}
