/*
 * An integer label edited by mouse drag, mouse wheel and arrow keys. Every change goes through the
 * Value setter, which ignores equal values and otherwise repaints and raises ValueChanged. A drag
 * stores the pointer height and the value at mouse-down and recomputes the value from the total
 * distance on each move, so rounding never accumulates. The value has no bounds.
 */
namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A label showing an integer that the user changes by dragging up or down over it (one step
    /// every few pixels), with the mouse wheel, or with the Up and Down keys.
    /// </summary>
    public class UpAndDownLabel : Control
    {
        /// <summary>
        /// Steps use integer division, which truncates toward zero: 10 pixels up gives 2 steps, 3
        /// pixels down gives none, and 5 pixels down gives -1.
        /// </summary>
        private const int PixelsPerStep = 4;

        private int iValue;
        private bool bDrawBorder = true;
        private bool bDragging;
        private int iDragStartY;
        private int iDragStartValue;

        public event EventHandler ValueChanged;

        public UpAndDownLabel()
        {
            // Selectable lets the control take focus so it receives the keys, and ResizeRedraw
            // repaints the centred number whenever the size changes.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        [Category("Behavior")]
        public int Value
        {
            get { return iValue; }
            set
            {
                // Because equal values return early, mouse moves within one step raise no event
                // and cause no repaint.
                if (value == iValue)
                {
                    return;
                }
                iValue = value;
                Invalidate();
                OnValueChanged(EventArgs.Empty);
            }
        }

        [Category("Appearance")]
        public bool DrawBorder
        {
            get { return bDrawBorder; }
            set
            {
                bDrawBorder = value;
                Invalidate();
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (StringFormat sf = new StringFormat())
            using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(iValue.ToString(), Font, brush, ClientRectangle, sf);
            }
            if (bDrawBorder)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, ForeColor, ButtonBorderStyle.Solid);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                Focus();
                bDragging = true;
                iDragStartY = e.Y;
                iDragStartValue = iValue;
                // Capturing the mouse keeps move and up messages coming when the pointer leaves
                // the control during a drag.
                Capture = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Example: a drag starts at Y 100 with value 5. At Y 87 the value becomes 5 + 13 / 4 =
            // 8, and at Y 103 it stays 5 + (-3 / 4) = 5.
            if (bDragging)
            {
                // Up increases the value.
                Value = iDragStartValue + (iDragStartY - e.Y) / PixelsPerStep;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            bDragging = false;
            Capture = false;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Only the sign of Delta is used, so each wheel message moves the value by exactly
            // one, whatever its size.
            Value += Math.Sign(e.Delta);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys normally go to dialog navigation; reporting them as input keys sends them
            // to OnKeyDown instead. keyData includes modifiers, so Shift+Up, for example, is left
            // to the base decision.
            return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Up)
            {
                Value++;
            }
            else if (e.KeyCode == Keys.Down)
            {
                Value--;
            }
        }
    }
}
