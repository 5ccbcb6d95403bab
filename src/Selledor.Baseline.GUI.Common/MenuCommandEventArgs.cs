/*
 * Event arguments that carry the MenuCommand the event refers to.
 */
using System;

namespace Selledor.Baseline.GUI.Common
{
	public class MenuCommandEventArgs : EventArgs
	{
		private MenuCommand menuCommand;

		public MenuCommandEventArgs(MenuCommand menuCommand)
		{
			this.menuCommand = menuCommand;
		}

		public MenuCommand MenuCommand
		{
			get { return menuCommand; }
		}
	}
}
