/*
 * Event data holding a list of path manager items, either the caller's list as given or a new
 * one-element list built around a single item.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.GUI.PathManager
{
    public class PathManagerMultipleItemInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Public and writable, and the list constructor stores the caller's reference, so later
        /// changes to that list show through these event args.
        /// </summary>
        public IList<PathManagerItemInfo> ItemsInfo;

        public PathManagerMultipleItemInfoEventArgs(IList<PathManagerItemInfo> itemsInfo)
        {
            ItemsInfo = itemsInfo;
        }

        public PathManagerMultipleItemInfoEventArgs(PathManagerItemInfo itemInfo)
        {
            ItemsInfo = new List<PathManagerItemInfo>();
            // A null item is still added, giving ItemCount 1 and an ItemInfo of null.
            ItemsInfo.Add(itemInfo);
        }

        public int ItemCount
        {
            get { return ItemsInfo.Count; }
        }

        public PathManagerItemInfo ItemInfo
        {
            // Reads element 0, so it fails on an empty list, and both properties throw
            // NullReferenceException if ItemsInfo is null.
            get { return ItemsInfo[0]; }
        }
    }
}
