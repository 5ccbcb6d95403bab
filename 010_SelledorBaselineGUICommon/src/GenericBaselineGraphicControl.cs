using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Base of the chart drawing surfaces. A paint runs in three layers: PrePaint (the ruler's
    /// box, axes and grid), the chart itself (DrawControl, which subclasses fill through
    /// DrawDefinitiveControl) and PostPaint (indicator lines and labels on top).
    /// </summary>
    public class GenericBaselineGraphicControl : UserControl
    {
        public event PaintEventHandler PrePaint;
        public event PaintEventHandler PostPaint;

        public GenericBaselineGraphicControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Draws the chart alone, without the PrePaint and PostPaint layers; printing calls it on
        /// its own Graphics.
        /// </summary>
        public void DrawControl(Graphics g)
        {
            DrawDefinitiveControl(g);
        }

        /// <summary>
        /// The chart's own drawing.
        /// </summary>
        protected virtual void DrawDefinitiveControl(Graphics g)
        {
        }

        /// <summary>
        /// Asks for a repaint from any thread.
        /// </summary>
        public void ForceInvalidate()
        {
            InvokeMethods.ForceInvalidate(this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (PrePaint != null)
                PrePaint(this, e);
            DrawControl(e.Graphics);
            if (PostPaint != null)
                PostPaint(this, e);
        }
    }
}
