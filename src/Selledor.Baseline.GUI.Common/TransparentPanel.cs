/*
 * A Panel that sets the same transparent extended window style as TransparentLabel and skips
 * painting its background.
 */
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
	public class TransparentPanel : Panel
	{
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x20;
				return cp;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
	}
}
