/*
 * Delegate type for dependency events, taking a sender and DependencyEventArgs.
 */
namespace Selledor.Baseline.GUI.PathManager.Utils
{
    public delegate void DependencyEventHandler(object sender, DependencyEventArgs e);
}
