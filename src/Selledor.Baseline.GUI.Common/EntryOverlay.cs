using System;
using System.Drawing;
using System.Windows.Forms;
using SelleDor.Baseline.GUI.Common;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Base of the small entry panels (EnterPercentile, EnterFilename) that a chart shows over
    /// itself: ShowControl puts the panel on Control, centred and in front; Escape or the cancel
    /// button hides it again and raises Canceled. The panel is drawn as a rounded box of
    /// BackColor at TransparentAlphaValue percent opacity and can be dragged when Movable.
    /// </summary>
    public class EntryOverlay : UserControl
    {
        private Control _control;
        private int _cornerRadius = 10;
        private int _transparentAlphaValue = 100;
        private bool _movable;
        private Point _dragStart;
        private bool _dragging;

        public EntryOverlay()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw, true);
        }

        public event EventHandler Canceled;

        /// <summary>
        /// The control the panel is shown over.
        /// </summary>
        public Control Control
        {
            get { return _control; }
            set { _control = value; }
        }

        public int CornerRadius
        {
            get { return _cornerRadius; }
            set { _cornerRadius = value; Invalidate(); }
        }

        /// <summary>
        /// Opacity of the panel's background, in percent.
        /// </summary>
        public int TransparentAlphaValue
        {
            get { return _transparentAlphaValue; }
            set { _transparentAlphaValue = Math.Max(0, Math.Min(100, value)); Invalidate(); }
        }

        public bool Movable
        {
            get { return _movable; }
            set { _movable = value; }
        }

        public void ShowControl()
        {
            if (_control == null)
                return;
            if (Parent != _control)
                _control.Controls.Add(this);
            if (Dock == DockStyle.None)
                Location = new Point((_control.ClientSize.Width - Width) / 2, (_control.ClientSize.Height - Height) / 2);
            Visible = true;
            BringToFront();
            OnShown();
        }

        /// <summary>
        /// Called each time the panel is shown, to reset and focus its input.
        /// </summary>
        protected virtual void OnShown()
        {
        }

        protected void HideControl()
        {
            Visible = false;
            if (_control != null)
                _control.Focus();
        }

        protected void Cancel()
        {
            HideControl();
            if (Canceled != null)
                Canceled(this, EventArgs.Empty);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Cancel();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Parent != null)
                InvokePaintBackground(Parent, e);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(_transparentAlphaValue * 255 / 100, BackColor)))
            {
                PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(e.Graphics, brush, new Rectangle(0, 0, Width - 1, Height - 1), _cornerRadius);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _dragging = _movable && e.Button == MouseButtons.Left && Dock == DockStyle.None;
            _dragStart = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging)
                Location = new Point(Left + e.X - _dragStart.X, Top + e.Y - _dragStart.Y);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = false;
        }

        /// <summary>
        /// Lays the given controls out in one row, centred in the panel.
        /// </summary>
        protected void LayoutRow(params Control[] controls)
        {
            int width = -6, height = 0;
            foreach (Control c in controls)
            {
                width += c.Width + 6;
                height = Math.Max(height, c.Height);
            }
            int x = (ClientSize.Width - width) / 2;
            foreach (Control c in controls)
            {
                c.Location = new Point(x, (ClientSize.Height - c.Height) / 2);
                x += c.Width + 6;
            }
        }
    }
}
