/*
 * Wraps a shared MenuCommand with per-instance visibility, enabled and checked state. Instances
 * start visible, enabled and unchecked. AddTo copies the caption, icon, shortcut, Enabled, Checked
 * and transparent color into a new ToolStripMenuItem, adds it to a context menu and stores the
 * instance in the item's Tag so click handling can find it again. Changes made to the instance
 * after that are not pushed to the item.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Selledor.Baseline.GUI.Common
{
	public class MenuCommandInstance
	{
		private MenuCommand menuCommand;
		private bool bVisible;
		private bool bEnabled;
		private bool bChecked;

		public MenuCommandInstance(MenuCommand menuCommand)
		{
			this.menuCommand = menuCommand;
			this.bVisible = true;
			this.bEnabled = true;
			this.bChecked = false;
		}

		/// <summary>
		/// Creates one fresh instance per command, in the same order as the input list.
		/// </summary>
		public static IList<MenuCommandInstance> InstanceMenuCommands(IList<MenuCommand> menuCommands)
		{
			List<MenuCommandInstance> menuCommandsInstances = new List<MenuCommandInstance>();
			foreach (MenuCommand menuCommand in menuCommands)
			{
				menuCommandsInstances.Add(new MenuCommandInstance(menuCommand));
			}
			return menuCommandsInstances;
		}

		public ToolStripMenuItem AddTo(ContextMenuStrip menuStrip)
		{
			ToolStripMenuItem tsi = new ToolStripMenuItem(this.Caption, this.Icon);
			tsi.Enabled = this.Enabled;
			tsi.Checked = this.Checked;
			tsi.ShortcutKeys = this.ShortcutKeys;
            tsi.Tag = this;
			tsi.ImageTransparentColor = menuCommand.TransparentImgIcon;
			menuStrip.Items.Add(tsi);
			return tsi;
		}

		public MenuCommand MenuCommand
		{
			get { return menuCommand; }
		}

		public string Caption
		{
			get { return this.MenuCommand.Caption; }
			// The caption is written into the shared MenuCommand, so every instance of that
			// command sees the change.
			set { this.MenuCommand.Caption=value; }
		}

		public Keys ShortcutKeys 
		{
			get { return this.MenuCommand.ShortcutKeys; }
		}

		public Image Icon
		{
			get { return this.MenuCommand.Icon; }
		}

		public bool Visible
		{
			get { return bVisible; }
			set { bVisible = value; }
		}

		public bool Enabled
		{
			get { return bEnabled; }
			set { bEnabled = value; }
		}

		public bool Checked
		{
			get { return bChecked; }
			set { bChecked = value; }
		}
	}
}
