using Selledor.Utils.Patterns;

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// A BPM command that can be undone.
    /// </summary>
    public interface IBpmUndoableCommand : IBpmCommand, IUndoableCommand
    {
    }
}
