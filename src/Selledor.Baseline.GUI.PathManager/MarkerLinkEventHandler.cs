/*
 * Delegate type for marker link events, taking a sender and MarkerLinkEventArgs.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void MarkerLinkEventHandler(object sender, MarkerLinkEventArgs e);
}
