/*
 * Declares a factory contract that builds a DefaultBranching for a PathViewNode.
 */
namespace Selledor.Baseline.GUI.PathManager
{
	public interface IDefaultBranchingFactory
	{
        DefaultBranching CreateDefaultBranching(PathViewNode node);
	}
}
