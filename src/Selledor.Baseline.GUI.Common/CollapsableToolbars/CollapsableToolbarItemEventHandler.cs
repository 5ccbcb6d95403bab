/*
 * Event handler signature for events that carry a CollapsableToolbarItemEventArgs from a sender.
 */
namespace Selledor.Baseline.GUI.Common.CollapsableToolbars {
	public delegate void CollapsableToolbarItemEventHandler(object sender, CollapsableToolbarItemEventArgs e);
}
