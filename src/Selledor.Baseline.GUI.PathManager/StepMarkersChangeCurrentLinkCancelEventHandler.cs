/*
 * Delegate type taking a sender and StepMarkersChangeCurrentLinkCancelEventArgs.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void StepMarkersChangeCurrentLinkCancelEventHandler(object sender, StepMarkersChangeCurrentLinkCancelEventArgs e);
}
