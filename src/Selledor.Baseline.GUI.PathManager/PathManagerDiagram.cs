/*
 * Holds the per-diagram state of the path manager: for each registered item a
 * PathManagerItemDiagramInfo with its last position and whether it is shown, the knot lists of
 * each relationship keyed by item pair, and the zoom, auto-layout flag and name. Items must be
 * registered before positions or relationships can be restored, because ConfigureFromSerializeInfo
 * resolves stored Guids only against registered items. PathManagerDiagramSerializeInfo turns the
 * item and pair keys into Guids for saving, and ConfigureFromSerializeInfo maps them back,
 * dropping any Guid that no registered item carries.
 */
using System;
using System.Collections.Generic;
using Selledor.Utils;
using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager
{
    public class PathManagerDiagram
    {
        /// <summary>
        /// Keyed by the item info object, so lookups by Guid go through a linear scan in
        /// ItemInfoFromGuid and ItemDiagramInfoFromGuid.
        /// </summary>
        private Dictionary<PathManagerItemInfo, PathManagerItemDiagramInfo> dicDiagramItemInfo;
        /// <summary>
        /// Relationship knot lists keyed by the pair of items they connect. The lists are held by
        /// reference and shared with any serialize info built from or loaded into this diagram.
        /// </summary>
        private Dictionary<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>> dicDiagramRelationships;
        private float fZoom = 1.0f;
        private bool bAutoLayout = true;
        private string strName = "";

        public PathManagerDiagram()
        {
            dicDiagramItemInfo = 
                new Dictionary<PathManagerItemInfo, PathManagerItemDiagramInfo>();
            dicDiagramRelationships =
                new Dictionary<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>>();
        }

        /// <summary>
        /// Returns the first registered item info whose item carries the Guid, or null when none
        /// does. The cost grows with the number of registered items.
        /// </summary>
        public PathManagerItemInfo ItemInfoFromGuid(Guid id)
        {
            foreach (KeyValuePair<PathManagerItemInfo, PathManagerItemDiagramInfo> keyValuePair in
                dicDiagramItemInfo)
            {
                if (keyValuePair.Key.PathManagerItem.Guid == id)
                {
                    return keyValuePair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan as ItemInfoFromGuid, but returns the diagram info paired with the match.
        /// </summary>
        public PathManagerItemDiagramInfo ItemDiagramInfoFromGuid(Guid id)
        {
            foreach (KeyValuePair<PathManagerItemInfo, PathManagerItemDiagramInfo> keyValuePair in
                dicDiagramItemInfo)
            {
                if (keyValuePair.Key.PathManagerItem.Guid == id)
                {
                    return keyValuePair.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Registers every given item, each starting hidden and without a stored position.
        /// </summary>
        public PathManagerDiagram(IList<PathManagerItemInfo> itemsInfo)
        {
            dicDiagramItemInfo =
                new Dictionary<PathManagerItemInfo, PathManagerItemDiagramInfo>();
            dicDiagramRelationships =
                new Dictionary<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>>();
            foreach (PathManagerItemInfo itemInfo in itemsInfo)
            {
                RegisterItem(itemInfo);
            }
        }

        /// <summary>
        /// Always creates fresh diagram info, so registering an item again replaces its old entry
        /// and loses its position and visibility.
        /// </summary>
        public PathManagerItemDiagramInfo RegisterItem(PathManagerItemInfo itemInfo)
        {
            PathManagerItemDiagramInfo info = new PathManagerItemDiagramInfo(itemInfo);
            dicDiagramItemInfo[itemInfo] = info;
            return info;
        }

        /// <summary>
        /// Unknown items are ignored, and relationships keyed on the item's PathManagerItem are
        /// left in place.
        /// </summary>
        public void UnregisterItem(PathManagerItemInfo itemInfo)
        {
            if (dicDiagramItemInfo.ContainsKey(itemInfo))
            {
                dicDiagramItemInfo.Remove(itemInfo);
            }
        }

        /// <summary>
        /// Returns null, not an exception, for an item never registered here.
        /// </summary>
        public PathManagerItemDiagramInfo ItemDiagramInfo(PathManagerItemInfo itemInfo)
        {
            PathManagerItemDiagramInfo itemDiagramInfo;
            if (dicDiagramItemInfo.TryGetValue(itemInfo, out itemDiagramInfo))
            {
                return itemDiagramInfo;
            }
            return null;
        }

        /// <summary>
        /// Collects only the entries marked as shown, in dictionary enumeration order, and builds a
        /// new list on each call.
        /// </summary>
        public IList<PathManagerItemDiagramInfo> ItemsInDiagram()
        {
            List<PathManagerItemDiagramInfo> diagramItemsInfo =
                new List<PathManagerItemDiagramInfo>();
            foreach (KeyValuePair<PathManagerItemInfo, PathManagerItemDiagramInfo> keyValuePair in
                dicDiagramItemInfo)
            {
                if (keyValuePair.Value.IsInDiagram)
                {
                    diagramItemsInfo.Add(keyValuePair.Value);
                }
            }
            return diagramItemsInfo;
        }

        /// <summary>
        /// Snapshot of a diagram with items and pairs replaced by their Guids, so it can be saved
        /// apart from the live item objects.
        /// </summary>
        [Serializable]
        public class PathManagerDiagramSerializeInfo
        {
            public float DiagramZoom;
            public bool DiagramAutoLayout;
            public string DiagramName;
            public Dictionary<Guid, System.Drawing.Point> DiagramItemPositions;
            public Dictionary<Pair<Guid, Guid>, List<PathManagerKnotInfo>> DiagramRelationships;

            public PathManagerDiagramSerializeInfo()
            {
                DiagramItemPositions = new Dictionary<Guid, System.Drawing.Point>();
                DiagramRelationships = 
                    new Dictionary<Pair<Guid, Guid>, List<PathManagerKnotInfo>>();
            }

            public PathManagerDiagramSerializeInfo(PathManagerDiagram diagramToSerialize)
            {
                DiagramZoom = diagramToSerialize.DiagramZoom;
                DiagramAutoLayout = diagramToSerialize.DiagramAutoLayout;
                DiagramName = diagramToSerialize.DiagramName;

                DiagramItemPositions = new Dictionary<Guid, System.Drawing.Point>();
                DiagramRelationships = 
                    new Dictionary<Pair<Guid, Guid>, List<PathManagerKnotInfo>>();
                // Only items currently in the diagram are saved, so a hidden item's position is
                // not kept. An item never given a position saves the default point 0,0, and Add
                // throws if two shown items share a Guid.
                foreach (PathManagerItemDiagramInfo itemInfo in 
                    diagramToSerialize.ItemsInDiagram())
                {
                    DiagramItemPositions.Add(
                        itemInfo.PathManagerItem.Guid,
                        itemInfo.LastPathViewPosition);
                }
                // Each Guid pair gets the same knot list object as the live diagram, not a copy.
                // Add throws if two item pairs map to the same Guid pair.
                foreach (KeyValuePair<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>> dicEntry in 
                    diagramToSerialize.DiagramRelationships)
                {
                    DiagramRelationships.Add(
                        new Pair<Guid, Guid>(dicEntry.Key.A.Guid, dicEntry.Key.B.Guid),
                        dicEntry.Value
                        );
                }
            }

        }

        public PathManagerDiagramSerializeInfo SerializeInfo()
        {
            return new PathManagerDiagramSerializeInfo(this);
        }

        /// <summary>
        /// Expects the items to be registered already, since a Guid with no registered item is
        /// skipped. Restoring a position also marks the item shown and sets its has-position flag.
        /// </summary>
        public void ConfigureFromSerializeInfo(
            PathManagerDiagramSerializeInfo diagramSerializeInfo)
        {
            this.DiagramZoom = diagramSerializeInfo.DiagramZoom;
            this.DiagramAutoLayout = diagramSerializeInfo.DiagramAutoLayout;
            this.DiagramName = diagramSerializeInfo.DiagramName;

            foreach (KeyValuePair<Guid, System.Drawing.Point> keyValuePairDiagramItem in
                diagramSerializeInfo.DiagramItemPositions)
            {
                PathManagerItemDiagramInfo itemDiagramInfo = 
                    ItemDiagramInfoFromGuid(keyValuePairDiagramItem.Key);
                if (itemDiagramInfo != null)
                {
                    itemDiagramInfo.LastPathViewPosition = keyValuePairDiagramItem.Value;
                    itemDiagramInfo.IsInDiagram = true;
                }
            }

            // A null relationship dictionary is tolerated and leaves the relationships unchanged.
            // Pairs where either Guid is unknown are dropped. Existing entries are not cleared
            // first, so loading a pair that is already present makes Add throw.
            if (diagramSerializeInfo.DiagramRelationships != null)
            {
                foreach (KeyValuePair<Pair<Guid, Guid>, List<PathManagerKnotInfo>> keyValuePair in
                    diagramSerializeInfo.DiagramRelationships)
                {
                    PathManagerItemInfo source = ItemInfoFromGuid(keyValuePair.Key.A);
                    PathManagerItemInfo target = ItemInfoFromGuid(keyValuePair.Key.B);
                    if (source != null && target != null)
                    {
                        dicDiagramRelationships.Add(
                            new Pair<PathManagerItem, PathManagerItem>(
                            source.PathManagerItem, target.PathManagerItem),
                            keyValuePair.Value
                            );
                    }
                }
            }
        }

        /// <summary>
        /// Clears the dictionary being replaced before swapping, so anyone still holding it from
        /// DiagramRelationships sees it emptied. The passed dictionary is then used directly, and
        /// null becomes a new empty one.
        /// </summary>
        public void UseTheseDiagramRelationships(
            Dictionary<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>> dicDiagramRelationships)
        {
            this.dicDiagramRelationships.Clear();
            this.dicDiagramRelationships = 
                ((dicDiagramRelationships != null) ? 
                    dicDiagramRelationships : 
                    new Dictionary<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>>());
        }

        /// <summary>
        /// Returns the live dictionary, so changes made through it act on this diagram.
        /// </summary>
        public Dictionary<Pair<PathManagerItem, PathManagerItem>, List<PathManagerKnotInfo>> DiagramRelationships
        {
            get { return dicDiagramRelationships; }
        }

        public float DiagramZoom
        {
            get { return fZoom; }
            set { fZoom = value; }
        }

        public bool DiagramAutoLayout
        {
            get { return bAutoLayout; }
            set { bAutoLayout = value; }
        }

        public string DiagramName
        {
            get { return strName; }
            set { strName = value; }
        }
    }

    /// <summary>
    /// Per-item state within one diagram: where the node was last placed and whether it is shown.
    /// </summary>
    public class PathManagerItemDiagramInfo
    {
        private PathManagerItemInfo itemInfo;
        private Point ptLastPathViewPosition;
        private bool bHasLastPathViewPosition;
        private bool bIsInDiagram;

        public PathManagerItemDiagramInfo(PathManagerItemInfo itemInfo)
        {
            this.itemInfo = itemInfo;
            bHasLastPathViewPosition = false;
            bIsInDiagram = false;
        }

        public PathManagerItemInfo ItemInfo
        {
            get { return itemInfo; }
        }

        public PathManagerItem PathManagerItem
        {
            get { return itemInfo.PathManagerItem; }
        }

        /// <summary>
        /// Setting a position also sets the has-position flag, which nothing here resets. Until
        /// then the getter returns the default point 0,0.
        /// </summary>
        public Point LastPathViewPosition
        {
            get { return ptLastPathViewPosition; }
            set
            {
                ptLastPathViewPosition = value;
                bHasLastPathViewPosition = true;
            }
        }

        public bool HasLastPathViewPosition
        {
            get { return bHasLastPathViewPosition; }
        }

        public bool IsInDiagram
        {
            get { return bIsInDiagram; }
            set { bIsInDiagram = value; }
        }
    }

    /// <summary>
    /// A knot on a relationship, optionally carrying commentaries and a decoration name. It is
    /// marked serializable because the knot lists travel inside the serialize info.
    /// </summary>
    [Serializable]
    public class PathManagerKnotInfo
    {
        private bool bDecorated;
        private Point ptLocation;
        private string strCommentaries;
        private string strDecorationName;

        public PathManagerKnotInfo(Point ptLocation, string strCommentaries, string strDecorationName)
        {
            this.ptLocation = ptLocation;
            this.strCommentaries = strCommentaries;
            this.strDecorationName = strDecorationName;
            this.bDecorated = true;
        }

        /// <summary>
        /// A plain knot: Decorated is false, and the commentaries and decoration name stay null.
        /// </summary>
        public PathManagerKnotInfo(Point ptLocation)
        {
            this.ptLocation = ptLocation;
            this.bDecorated = false;
        }

        public bool Decorated
        {
            get { return bDecorated; }
        }

        public Point Location
        {
            get { return ptLocation; }
        }

        public string Commentaries
        {
            get { return strCommentaries; }
        }

        public string DecorationName
        {
            get { return strDecorationName; }
        }


    }
}
