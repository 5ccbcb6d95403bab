/*
 * Ties one path manager item to its node in the path view and to its diagram info in whichever
 * diagram is current in the owning PathManager. The diagram info is looked up lazily and cached,
 * so CurrentDiagramWillChangeTo must run before the current diagram changes; otherwise reads and
 * writes keep going to the old diagram's info.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager
{
    public class PathManagerItemInfo
    {
        private PathManager pathManager;
        private PathManagerItem pathManagerItem;
        private PathViewNode pathViewNodeEntity;
        private PathManagerItemDiagramInfo itemDiagramInfoCache;

        public PathManagerItemInfo(
            PathManager pathManager,
            PathManagerItem pathManagerItem)
        {
            this.pathManager = pathManager;
            this.pathManagerItem = pathManagerItem;
        }

        /// <summary>
        /// Null when the item is not registered in the current diagram, and the position and
        /// visibility members then throw.
        /// </summary>
        private PathManagerItemDiagramInfo ItemDiagramInfo
        {
            get
            {
                if (itemDiagramInfoCache == null)
                {
                    itemDiagramInfoCache = 
                        pathManager.CurrentDiagram.ItemDiagramInfo(this);
                }
                return itemDiagramInfoCache;
            }
        }

        public void SetItemDiagramInfoCache(PathManagerItemDiagramInfo value)
        {
            itemDiagramInfoCache = value;
        }

        public PathManagerItem PathManagerItem
        {
            get { return pathManagerItem; }
        }

        public Point LastPathViewPosition
        {
            get 
            {
                return ItemDiagramInfo.LastPathViewPosition;
            }
            set 
            {
                ItemDiagramInfo.LastPathViewPosition = value;
            }
        }

        public Dictionary<PathManagerDiagram, Point> LocationsInDiagrams
        {
            get { return pathManager.ItemLocationInAllDiagrams(this); }
        }

        public void UpdateLocationsInNonCurrentDiagrams(
            Dictionary<PathManagerDiagram, Point> locations)
        {
            pathManager.UpdateLocationsInNonCurrentDiagrams(this, locations);
        }

        public bool HasLastPathViewPosition
        {
            get { return ItemDiagramInfo.HasLastPathViewPosition; }
        }

        public PathViewNode PathViewNode
        {
            get { return pathViewNodeEntity; }
        }

        /// <summary>
        /// Saves the node's location into the outgoing diagram's info first, while the cache still
        /// points at it. It then drops the node and the cache so the next access resolves against
        /// the new diagram.
        /// </summary>
        public void CurrentDiagramWillChangeTo(
            PathView pathView, 
            PathManagerDiagram diagram,
            bool bSaveCurrentDiagramSettings)
        {
            if (bSaveCurrentDiagramSettings &&
                IsInCurrentDiagram)
            {
                LastPathViewPosition = PathViewNode.Location;
            }
            pathViewNodeEntity = null;

            itemDiagramInfoCache = null;
        }

        /// <summary>
        /// Reads the saved position before adding. The node's Tag points back to this object so a
        /// node in the view leads back to its info.
        /// </summary>
        public PathViewNode AddToDiagram(PathView pathView)
        {
            pathViewNodeEntity = 
                PathManagerItem.AddPathViewNode(
                pathView,
                HasLastPathViewPosition,
                LastPathViewPosition);
            PathViewNode.Tag = this;

            ItemDiagramInfo.IsInDiagram = true;

            return PathViewNode;
        }

        /// <summary>
        /// Records the node's location before detaching and requires a current node. Pass bRemove
        /// false when the node has already left the view, so only the state here is cleared.
        /// </summary>
        public void RemoveFromDiagram(PathView pathView, bool bRemove)
        {
            LastPathViewPosition = PathViewNode.Location;
            if (bRemove)
            {
                pathView.RemovePathViewNode(PathViewNode);
            }

            ItemDiagramInfo.IsInDiagram = false;
            pathViewNodeEntity = null;
        }

        public bool IsInCurrentDiagram
        {
            get { return ItemDiagramInfo.IsInDiagram; }
        }

        public bool CanAppearInPathView
        {
            get { return PathManagerItem.AnchorCount >= 1; }
        }
    }
}
