/*
 * Delegate type for sub-item events, taking a sender and SubItemEventArgs.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);
}
