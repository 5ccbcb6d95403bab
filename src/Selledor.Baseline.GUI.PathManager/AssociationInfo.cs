namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// GUI information used to identify an association between two anchors.
    /// </summary>
    public class AssociationInfo
    {
        /// <summary>
        /// Creates a new instance given the parameters.
        /// </summary>
        public AssociationInfo(AnchorInfo from, AnchorInfo to)
        {
            From = from;
            To = to;
        }

        /// <summary>
        /// The anchor the association starts from.
        /// </summary>
        public AnchorInfo From;

        /// <summary>
        /// The anchor the association ends at.
        /// </summary>
        public AnchorInfo To;
    }
}
