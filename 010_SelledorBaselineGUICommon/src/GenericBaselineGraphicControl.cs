using System.Drawing;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common.Properties;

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
        /// Set while the owner has no result to show: a notice is drawn instead of the chart.
        /// </summary>
        public bool ShowNotAvailable { get; set; }

        /// <summary>
        /// Set while the owner's target is not in the loaded result collection.
        /// </summary>
        public bool ShowTargetNotFound { get; set; }

        /// <summary>
        /// Draws the chart alone, without the PrePaint and PostPaint layers; printing calls it on
        /// its own Graphics.
        /// </summary>
        public void DrawControl(Graphics g)
        {
            if (ShowTargetNotFound)
                DrawNotice(g, Resources.targetNotFound);
            else if (ShowNotAvailable)
                DrawNotice(g, Resources.notAvailable);
            else
                DrawDefinitiveControl(g);
        }

        /// <summary>
        /// Drawn by a chart whose result has no spread to show.
        /// </summary>
        protected void DrawNoVariance(Graphics g)
        {
            DrawNotice(g, Resources.noVariance);
        }

        private void DrawNotice(Graphics g, string text)
        {
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(text, Font, Brushes.Gray, ClientRectangle, format);
            }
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
