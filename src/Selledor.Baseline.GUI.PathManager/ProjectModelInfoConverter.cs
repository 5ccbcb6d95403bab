using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// Converts GUI information to project model information.
    /// Caches all the information that it has converted to enable
    /// all GUI information that refer to the same model information to refer
    /// to one and the same instance.
    /// </summary>
    public class ProjectModelInfoConverter
    {
        /// <summary>
        /// Cache of all converted associations.
        /// </summary>
        private Dictionary<Association, AssociationInfo> associations =
            new Dictionary<Association, AssociationInfo>();

        /// <summary>
        /// Cache of all converted AnchorContainers.
        /// </summary>
        private Dictionary<IAnchorContainer, AnchorContainerInfo> anchorContainers =
            new Dictionary<IAnchorContainer, AnchorContainerInfo>();

        /// <summary>
        /// Returns AnchorInfo corresponding to the given anchor.
        /// </summary>
        /// <param name="anchor">RelationshipAnchor to convert</param>
        /// <returns></returns>
        public AnchorInfo AnchorInfo(RelationshipAnchor anchor)
        {
            // The container is converted, or fetched from the cache, first, so the returned
            // AnchorInfo is the one shared instance held in that container's Anchors list.
            AnchorContainerInfo anchorContainerInfo = AnchorContainerInfo(anchor.Container);
            // anchor.Order is used as an index into Anchors; a container with one anchor or fewer
            // holds only the single placeholder at index 0, so any other Order throws here.
            return anchorContainerInfo.Anchors[anchor.Order];
        }

        /// <summary>
        /// Returns AssociationInfo corresponding to the given association.
        /// </summary>
        /// <param name="association">Association to convert</param>
        /// <returns></returns>
        public AssociationInfo AssociationInfo(Association association)
        {
            // Each Association maps to exactly one AssociationInfo, so repeated calls for the same
            // association return the same object.
            if (associations.ContainsKey(association))
            {
                return associations[association];
            }
            else
            {
                // Both ends go through AnchorInfo, which reuses cached containers, so two
                // associations that share an anchor also share its AnchorInfo instance.
                AssociationInfo associationInfo = new AssociationInfo(
                    AnchorInfo(association.From),
                    AnchorInfo(association.Anchor)
                    );
                // The result is cached only after both ends convert; if either end throws, nothing
                // is stored.
                associations[association] = associationInfo;
                return associationInfo;
            }
        }

        /// <summary>
        /// Returns RelationshipAnchor corresponding to the given anchorInfo.
        /// </summary>
        /// <param name="anchorInfo">AnchorInfo to convert</param>
        /// <returns></returns>
        public RelationshipAnchor RelationshipAnchor(AnchorInfo anchorInfo)
        {
            // This is a linear reverse lookup over the cache. Only containers already converted
            // here can be found; an AnchorInfo from another converter or from no container returns
            // null.
            foreach (KeyValuePair<IAnchorContainer, AnchorContainerInfo> pair in anchorContainers)
            {
                if (pair.Value == anchorInfo.AnchorContainer)
                {
                    // AnchorIndex is read back against the container's current GetAnchors list, so
                    // the anchor it names depends on that list keeping the order it had when
                    // converted.
                    return pair.Key.GetAnchors()[anchorInfo.AnchorIndex];
                }
            }

            // Not found
            return null;
        }

        /// <summary>
        /// Returns AnchorContainerInfo corresponding to the given anchorContainer.
        /// </summary>
        /// <param name="anchorContainer">AnchorContainer to convert</param>
        /// <returns></returns>
        public AnchorContainerInfo AnchorContainerInfo(IAnchorContainer anchorContainer)
        {
            // Use cache if available
            if (anchorContainers.ContainsKey(anchorContainer))
            {
                // The cached instance is returned even if the container's anchors have since
                // changed; its Anchors list is not rebuilt.
                return anchorContainers[anchorContainer];
            }

            // Convert

            // First create AnchorContainerInfo without Anchors property set
            AnchorContainerInfo anchorContainerInfo = new AnchorContainerInfo(
                anchorContainer.ContainerId, anchorContainer.AnchorContainerName, null);

            // Then convert anchors and create actual list of AnchorInfos
            IList<RelationshipAnchor> primitiveRelationshipAnchors = anchorContainer.GetAnchors();
            // Indices run 0..n-1 in GetAnchors order, matching how RelationshipAnchor and
            // AnchorInfo index the list back.
            IList<AnchorInfo> anchorInfos = new List<AnchorInfo>();
            // With exactly one real anchor this branch is skipped, so that anchor gets the
            // placeholder at position 0 rather than its own position.
            if (primitiveRelationshipAnchors.Count > 1)
            {
                int i = 0;
                // Every anchor here is cast to StepMarker; an anchor of another type throws
                // InvalidCastException partway through the loop.
                foreach (StepMarker relationshipAnchor in anchorContainer.GetAnchors())
                {
                    anchorInfos.Add(new AnchorInfo(anchorContainerInfo, i, relationshipAnchor.Position));
                    i++;
                }
            }
            else
            {
                // Always create at least one anchor for an anchor container.
                // This "virtual" anchor will never be used for anything.
                anchorInfos.Add(new AnchorInfo(anchorContainerInfo, 0, 0));
            }

            // Keep in cache
            anchorContainers[anchorContainer] = anchorContainerInfo;
            // Anchors is set after the container is put in the cache, so a caller that reached the
            // cache between these lines would see it as null.
            anchorContainerInfo.Anchors = anchorInfos;
            return anchorContainerInfo;
        }
    }
}
