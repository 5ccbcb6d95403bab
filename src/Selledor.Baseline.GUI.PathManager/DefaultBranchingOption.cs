using Selledor.Baseline.GUI.PathManager.Properties;

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// Provides a default branching option.
    /// Can only be used once for each time series path.
    /// Must be placed left in the path showing all available nodes.
    /// </summary>
    /// <remarks>
    /// This class is considered a factory class implementing the IDefaultBranchingFactory.
    /// Even though the branchings are treated equally, there should be a better way to check
    /// which BranchingOption created a specific branching than just to use the type as the
    /// label of the branching.
    /// </remarks>
    public class DefaultBranchingOption : BranchingOption, IDefaultBranchingFactory
    {
        /// <summary>
        /// Creates a new instance of the DefaultBranchingOption
        /// </summary>
        public DefaultBranchingOption()
            : base(Resources.defaultBranching_BranchingName, string.Empty, null)
        {
        }

        /// <summary>
        /// Unsupported operation. Will always return null,
        /// since we will use CreateDefaultBranching instead that requires the
        /// node that this branching should be drawn from 
        /// </summary>
        /// <param name="node">The node to create a branching for</param>
        /// <returns>null - will always return null</returns>
        public override Branching CreateEmptyBranching(PathViewNode node)
        {
            // Will use CreateDefaultBranching instead
            return null;
        }

        /// <summary>
        /// Returns a new DefaultBranching initialized with the given node
        /// </summary>
        /// <param name="node">The node to create this default branching for</param>
        /// <returns>The created DefaultBranching</returns>
        public DefaultBranching CreateDefaultBranching(PathViewNode node)
        {
            // The branching is tagged with this option, which lets callers find which option
            // produced it.
            return new DefaultBranching(node) { BranchingOption = this };
        }
    }
}
