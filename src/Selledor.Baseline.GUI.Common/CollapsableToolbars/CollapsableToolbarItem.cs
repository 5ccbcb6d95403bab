/*
 * Draws a 20-pixel caption bar itself and hosts one control beneath it, anchored to all sides so
 * that it follows the section's size. A click on the bar raises Closing when it hits the drawn
 * close box; any other click on the bar toggles Collapsed. Collapsing hides the hosted control and
 * shrinks the section to the bar, saving the expanded height so that expanding restores it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.CollapsableToolbars
{
    /// <summary>
    /// One section of a CollapsableToolbar: a coloured caption bar that collapses or expands the
    /// control below it when clicked, with an optional close box at its right end.
    /// </summary>
    public class CollapsableToolbarItem : UserControl
    {
        private const int CaptionHeight = 20;
        private Control _controlItem;
        private bool _collapsed;
        private bool _closeBox;
        private Color _color = SystemColors.ControlLight;
        private int _expandedHeight = 150;

        public CollapsableToolbarItem(string caption, Control controlItem)
        {
            Text = caption;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            SetControlItem(controlItem);
        }

        /// <summary>
        /// Raised when the close box is clicked; the toolbar removes the item unless cancelled.
        /// </summary>
        public event CollapsableToolbarItemEventHandler Closing;

        public Control ControlItem
        {
            get { return _controlItem; }
        }

        /// <summary>
        /// Replaces the hosted control; null only detaches the current one.
        /// </summary>
        public void SetControlItem(Control control)
        {
            // The old control is removed before the field is overwritten, so replacing a control
            // never leaves the old one among the children.
            if (_controlItem != null)
                Controls.Remove(_controlItem);
            _controlItem = control;
            if (_controlItem != null)
            {
                // The control fills the space under the caption at the current size, with its
                // height clamped to zero when the item is shorter than the bar. It starts hidden
                // if the item is collapsed.
                _controlItem.SetBounds(0, CaptionHeight, Width, Math.Max(0, Height - CaptionHeight));
                _controlItem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
                _controlItem.Visible = !_collapsed;
                Controls.Add(_controlItem);
            }
        }

        /// <summary>
        /// The caption shown in the bar.
        /// </summary>
        public string Title
        {
            get { return Text; }
            set { Text = value; Invalidate(); }
        }

        public bool CloseBox
        {
            get { return _closeBox; }
            set { _closeBox = value; Invalidate(); }
        }

        public Color Color
        {
            get { return _color; }
            set { _color = value; Invalidate(); }
        }

        public bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                if (_collapsed == value)
                    return;
                // The height is saved only when leaving the expanded state, so a 150-pixel section
                // collapses to 20 and expands back to 150.
                if (!_collapsed)
                    _expandedHeight = Height;
                _collapsed = value;
                if (_controlItem != null)
                    _controlItem.Visible = !value;
                Height = value ? CaptionHeight : _expandedHeight;
            }
        }

        private Rectangle CloseBoxBounds
        {
            // The close box is a 12-pixel square inset 4 pixels inside the right end of the bar;
            // at a width of 200 it spans x 184 to 196 and y 4 to 16.
            get { return new Rectangle(Width - CaptionHeight + 4, 4, CaptionHeight - 8, CaptionHeight - 8); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
            using (SolidBrush brush = new SolidBrush(_color))
            {
                e.Graphics.FillRectangle(brush, caption);
            }
            // The caption is prefixed with + when collapsed and - when expanded, and is cut with
            // an ellipsis when it does not fit the bar.
            TextRenderer.DrawText(e.Graphics, (_collapsed ? "+ " : "- ") + Text, Font, caption, ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            if (_closeBox)
            {
                Rectangle box = CloseBoxBounds;
                e.Graphics.DrawLine(Pens.Black, box.Left, box.Top, box.Right, box.Bottom);
                e.Graphics.DrawLine(Pens.Black, box.Left, box.Bottom, box.Right, box.Top);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Clicks below the bar are ignored here. The close box is hit-tested only while it is
            // shown, so without it every click on the bar toggles the section.
            if (e.Y >= CaptionHeight)
                return;
            if (_closeBox && CloseBoxBounds.Contains(e.Location))
            {
                if (Closing != null)
                    Closing(this, new CollapsableToolbarItemEventArgs(this));
            }
            else
            {
                Collapsed = !Collapsed;
            }
        }
    }
}
