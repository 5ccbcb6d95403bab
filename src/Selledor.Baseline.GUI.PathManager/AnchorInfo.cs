namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// GUI information used to identify an anchor
    /// </summary>
    public class AnchorInfo
    {
        /// <summary>
        /// Creates a new instance given the parameters.
        /// </summary>
        /// <param name="anchorContainer"></param>
        /// <param name="anchorIndex"></param>
        /// <param name="position"></param>
        public AnchorInfo(AnchorContainerInfo anchorContainer, int anchorIndex, long position)
        {
            // The back-reference is what RelationshipAnchor compares by reference to find the
            // source container.
            AnchorContainer = anchorContainer;
            // Zero-based index into the container's Anchors list and into the source container's
            // GetAnchors list.
            AnchorIndex = anchorIndex;
            // The placeholder anchor made for containers with one anchor or none has position 0.
            Position = position;
        }

        /// <summary>
        /// The AnchorContainer that this anchor belongs to.
        /// </summary>
        public AnchorContainerInfo AnchorContainer;

        /// <summary>
        /// The index in the list of available anchors within the AnchorContainer.
        /// </summary>
        public int AnchorIndex;

        /// <summary>
        /// Position in Microseconds.
        /// </summary>
        public long Position;
    }
}
