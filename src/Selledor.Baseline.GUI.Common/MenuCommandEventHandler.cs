
/*
 * Event handler signatures for menu command events and for events that carry menu command
 * instances.
 */
namespace Selledor.Baseline.GUI.Common
{
	public delegate void MenuCommandEventHandler(object sender, MenuCommandEventArgs e);
	
	public delegate void MenuCommandsInstancesEventHandler(object sender, MenuCommandsInstancesEventArgs e);
}
