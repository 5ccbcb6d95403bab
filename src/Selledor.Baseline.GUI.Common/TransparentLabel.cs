/*
 * Draws its Text with a shared StringFormat, centered by default, over whatever lies beneath it.
 * It paints no background and requests a transparent extended window style.
 */
using System.Windows.Forms;
using System.Drawing;


namespace Selledor.Baseline.GUI.Common
{
	public class TransparentLabel : Control
	{
		/// <summary>
		/// This one StringFormat is reused by every paint; it starts centered on both axes.
		/// </summary>
		private StringFormat _sf = new StringFormat(); 

		public TransparentLabel()
		{
			_sf.Alignment = StringAlignment.Center;
			_sf.LineAlignment = StringAlignment.Center;
		}

		/// <summary>
		/// Only horizontal alignment is exposed; vertical alignment stays centered as set in the
		/// constructor.
		/// </summary>
		public StringAlignment HorizontalAlignment
		{
			get { return _sf.Alignment; }
			set
			{
				_sf.Alignment = value;
				_sf.Alignment = value;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			// draw the message 
			using (Brush mb_brush = new SolidBrush(ForeColor))
			{
				// Drawing into ClientRectangle applies _sf's alignment within the control's bounds
				// and wraps long text.
				e.Graphics.DrawString(this.Text, Font, mb_brush, ClientRectangle, _sf);
			}
		}

		// tell windows we're trasnparent
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x20;
				return cp;
			}
		}

		// stop default backgorund rendering
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
	}
}
