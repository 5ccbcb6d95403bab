/*
 * Delegate type taking a sender and SubItemEndEditingEventArgs.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void SubItemEndEditingEventHandler(object sender, SubItemEndEditingEventArgs e);
}
