using System;
using System.Collections;
using System.Collections.Generic;


namespace System.Collections.Generic
{
    /// <summary>
    /// Class that sync a hash (built with ListSyncDictionary) that has
    /// a key that is a property of the value object.
    /// 
    /// in the moment that the list is instanciated are "asocitad" with the hash, and
    /// from that moment, a new copy of the list is just a regular list and not asociatted
    /// with the hash at all.
    /// Also, you can add a element first to the list, and then to the hash, and it still
    /// will be asociated with the hash. For all the opersation with the list work always
    /// add into the hash.
    /// </summary>
    public partial class HashSyncList<KeyT, ValT> : IList<ValT>, ICollection
    {
        /// <summary>
        /// A list whose items are also indexed by key in the owning dictionary, the key read from a
        /// property of each item. Keys are unique across all lists of one dictionary.
        /// </summary>
        Type valType;
        ListSyncDictionary<KeyT, ValT> hash;
        List<ValT> list;
        System.Reflection.PropertyInfo elemProp;

        internal HashSyncList(ListSyncDictionary<KeyT, ValT> hash, string keyPropertyName)
        {
            list = new List<ValT> ( );
            valType = typeof(ValT);
            // Null when ValT has no public property of that name, which makes every GetKey throw.
            elemProp = valType.GetProperty(keyPropertyName);
            
            this.hash = hash;
        }


        #region IList<ValT> Members

        public int IndexOf(ValT item)
        {
            return list.IndexOf(item);
        }


        public void Insert(int index, ValT item)
        {
            // Checked before touching the hash so a bad index leaves both structures unchanged.
            if (index < 0 || index > list.Count)   throw new IndexOutOfRangeException();

            KeyT key = GetKey(item);

            // Hash first: a duplicate key throws here before the list changes, keeping list and
            // hash consistent.
            hash.InternalAdd(key, item, this);
            list.Insert(index, item);

            OnElementAdded(item, index);
        }


        public void RemoveAt(int index)
        {
            ValT prevItem = list[index];
            
            list.RemoveAt(index);
            // The key is read when removing, so if the key property changed since adding, the old
            // entry stays in the hash.
            hash.InternalRemove( GetKey(prevItem), this);

            OnElementRemoved(prevItem, index);
        }


        public ValT this[int index]
        {
            get
            {
                return this.list[index];
            }
            set
            {
                // Assigning through the indexer delegates to ReplaceItem.
                ReplaceItem(value, index);
            }
        }

        #endregion

        #region ICollection<ValT> Members

        public void Add(ValT item)
        {

            KeyT key = GetKey(item);
            try
            {
                hash.InternalAdd(key, item, this);
                list.Add(item);

                OnElementAdded(item, list.Count - 1);
            }
            catch
            {
                // Rethrows unchanged, so a duplicate key leaves the list untouched.
                throw;
            }
        }


        public void Clear()
        {
            // We walk thru the whole thing. This all or nothing. We cant remove on by one
            // because when clearing the structure we cant keep concistency until its done.
            // Thus, firts remove them from the hash and them remove them all from this list.
            foreach (ValT item in this.list)
            {
                // Only this list's keys are removed, leaving items of other lists in the
                // dictionary.
                hash.InternalRemove(GetKey(item), this);
            }

            this.list.Clear();
            OnListCleaned();
        }


        public bool Contains(ValT item)
        {
            return list.Contains(item);
        }


        public void CopyTo(ValT[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }


        public int Count
        {
            get { return this.list.Count; }
        }


        public bool IsReadOnly
        {
            get { return false; }
        }


        public bool Remove(ValT item)
        {
            int pos = list.IndexOf(item);
            // An item absent from this list leaves the hash untouched and raises no event.
            if (pos < 0) return false;
            bool result = list.Remove(item);
            hash.InternalRemove( GetKey(item), this);

            OnElementRemoved(item, pos);

            return result;
        }

        #endregion

        #region IEnumerable<KeyT> Members

        public IEnumerator<ValT> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion




        #region Private Methods

        /// <summary>
        /// Reads the key property by reflection on each call; a null item throws.
        /// </summary>
        private KeyT GetKey(ValT item)
        {
            return (KeyT)elemProp.GetValue(item, null);
        }

        #endregion






        #region Events

        public event EventHandler<ListEventArgs<ValT>> ElementAdded;
        public event EventHandler<ListEventArgs<ValT>> ElementRemoved;
        public event EventHandler<EventArgs> ListCleaned;



        /// <summary>
        /// Raised after both the hash and list have been updated.
        /// </summary>
        public virtual void OnElementAdded(ValT item, int pos)
        {
            if (ElementAdded != null) ElementAdded(this, new ListEventArgs<ValT>(item, pos ));
        }



        public virtual void OnElementRemoved(ValT item, int pos)
        {
            if (ElementRemoved != null) ElementRemoved(this, new ListEventArgs<ValT>(item, pos ));
        }



        public virtual void OnListCleaned()
        {
            if (ListCleaned != null) ListCleaned(this, new EventArgs());
        }
        #endregion







        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            ((ICollection)list).CopyTo(array, index);
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            // Returns null, so locking on SyncRoot throws.
            get { return null; }
        }

        #endregion
    }
}
