using System;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace Selledor.Baseline.GUI.Common.AdvTree
{
	//
	// Summary:
	//     Wrapped NodeTextBox. Displays DateTime type in HH:mm:ss.ff format.
	public class NodeDateTime : NodeTextBox
	{
		/// <summary>
		/// Only DateTime values are formatted, for example 14:05:09.37; any other value is passed
		/// through unchanged.
		/// </summary>
		public override object GetValue(TreeNodeAdv node)
		{
			var o = base.GetValue(node);
			if (o is DateTime) {
				return ((DateTime)o).ToString("HH:mm:ss.ff");
			}
			return o;
		}
	}
}
