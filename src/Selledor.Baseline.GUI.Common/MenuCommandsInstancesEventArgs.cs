/*
 * Event arguments holding a list of command instances in a list of their own, so adding to or
 * removing from the caller's list later does not change it. MenuCommandInstanceFor finds the
 * instance that wraps a given MenuCommand.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.GUI.Common
{
	public class MenuCommandsInstancesEventArgs : EventArgs
	{
		private List<MenuCommandInstance> menuCommandsInstances;

		public MenuCommandsInstancesEventArgs(IList<MenuCommandInstance> menuCommandsInstances)
		{
			this.menuCommandsInstances = new List<MenuCommandInstance>();
			this.menuCommandsInstances.AddRange(menuCommandsInstances);
		}


		public IList<MenuCommandInstance> MenuCommandsInstances
		{
			get
			{
				return this.menuCommandsInstances;
			}
		}

		/// <summary>
		/// Compares by reference and returns the first match in list order, or null if no instance
		/// wraps that command.
		/// </summary>
		public MenuCommandInstance MenuCommandInstanceFor(MenuCommand menuCommand)
		{
			foreach (MenuCommandInstance tcii in menuCommandsInstances)
			{
				if (tcii.MenuCommand == menuCommand)
				{
					return tcii;
				}
			}
			return null;
		}
	}	
}
