/*
 * Delegate type for marker events, taking a sender and MarkerEventArgs.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void MarkerEventHandler(object sender, MarkerEventArgs e);
}
