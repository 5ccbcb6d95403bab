/*
 * Records a link between two path manager items as a source and a target item, plus an anchor
 * index on each. The anchors themselves are not stored but looked up on demand from each item's
 * anchor container.
 */
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
    public class GenericPathManagerAssociation
    {
        private PathManagerItemInfo source;
        private PathManagerItemInfo target;
        private int iSourceAnchorIndex;
        private int iTargetAnchorIndex;

        public GenericPathManagerAssociation(
            PathManagerItemInfo source,
            PathManagerItemInfo target,
            int iSourceAnchorIndex,
            int iTargetAnchorIndex)
        {
            this.source = source;
            this.target = target;
            this.iSourceAnchorIndex = iSourceAnchorIndex;
            this.iTargetAnchorIndex = iTargetAnchorIndex;
        }

        public PathManagerItemInfo Source
        {
            get { return source; }
        }

        public PathManagerItemInfo Target
        {
            get { return target; }
        }

        public int SourceAnchorIndex
        {
            get { return iSourceAnchorIndex; }
        }

        public int TargetAnchorIndex
        {
            get { return iTargetAnchorIndex; }
        }

        /// <summary>
        /// Reads the anchor list again on every access, so it returns whatever anchor sits at the
        /// stored index now. It throws if the item has no anchor container or the index is outside
        /// the list.
        /// </summary>
        public RelationshipAnchor SourceAnchor
        {
            get
            {
                return Source.PathManagerItem.AnchorContainer.GetAnchors()[SourceAnchorIndex];
            }
        }

        public RelationshipAnchor TargetAnchor
        {
            get
            {
                return Target.PathManagerItem.AnchorContainer.GetAnchors()[TargetAnchorIndex];
            }
        }        
    }
}
