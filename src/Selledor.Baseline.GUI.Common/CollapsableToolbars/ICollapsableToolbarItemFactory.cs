/*
 * Contract for producing a CollapsableToolbarItem for a given background color.
 */
using System.Drawing;

namespace Selledor.Baseline.GUI.Common.CollapsableToolbars {
	public interface ICollapsableToolbarItemFactory {
		CollapsableToolbarItem GetToolbarItem(Color backColor);
	}
}
