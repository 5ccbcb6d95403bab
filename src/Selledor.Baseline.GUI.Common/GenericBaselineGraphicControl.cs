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

        private bool _showNotAvailable;
        private bool _showTargetNotFound;
        private string _notAvailableMessage;

        /// <summary>
        /// Shows NotAvailableMessage (or "Not available") in place of the chart.
        /// </summary>
        public bool ShowNotAvailable
        {
            get { return _showNotAvailable; }
            set { _showNotAvailable = value; }
        }

        /// <summary>
        /// Shows that the result collection has no result for the target, in place of the chart.
        /// </summary>
        public bool ShowTargetNotFound
        {
            get { return _showTargetNotFound; }
            set { _showTargetNotFound = value; }
        }

        public string NotAvailableMessage
        {
            get { return _notAvailableMessage; }
            set { _notAvailableMessage = value; }
        }

        public GenericBaselineGraphicControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Draws the chart alone, without the PrePaint and PostPaint layers; printing calls it on
        /// its own Graphics. While a message is up, the message is drawn instead.
        /// </summary>
        public void DrawControl(Graphics g)
        {
            if (_showTargetNotFound)
                DrawMessage(g, "Target not found");
            else if (_showNotAvailable)
                DrawMessage(g, string.IsNullOrEmpty(_notAvailableMessage) ? "Not available" : _notAvailableMessage);
            else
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
            if (!_showTargetNotFound && !_showNotAvailable && PostPaint != null)
                PostPaint(this, e);
        }

        /// <summary>
        /// What a chart draws when its result has no spread to show.
        /// </summary>
        protected void DrawNoVariance(Graphics g)
        {
            DrawMessage(g, "No variance");
        }

        private void DrawMessage(Graphics g, string message)
        {
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(message, Font, Brushes.Gray, ClientRectangle, format);
            }
        }
    }
}
