namespace System.Collections.Generic
{
    public partial class HashSyncList<KeyT, ValT>
    {
        /// <summary>
        /// Puts the item at the index in place of the one there, in the list and in the hash. A
        /// duplicate key throws before anything changes, apart from the old item's key, which is
        /// then put back.
        /// </summary>
        private void ReplaceItem(ValT item, int index)
        {
            ValT prevItem = list[index];
            KeyT prevKey = GetKey(prevItem);

            hash.InternalRemove(prevKey, this);
            try
            {
                hash.InternalAdd(GetKey(item), item, this);
            }
            catch
            {
                hash.InternalAdd(prevKey, prevItem, this);
                throw;
            }
            list[index] = item;

            OnElementRemoved(prevItem, index);
            OnElementAdded(item, index);
        }
    }
}
