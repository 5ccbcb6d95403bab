/*
 * Delegate type taking a sender and StepMarkersLinkCancelEventArgs.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void StepMarkersLinkCancelEventHandler(
        object sender,
        StepMarkersLinkCancelEventArgs e);
}
