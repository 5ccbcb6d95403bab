/*
 * Delegate type taking a sender and LagChangedCancelEventArgs.
 */
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void LagChangedCancelEventHandler(object sender, LagChangedCancelEventArgs e);
}
