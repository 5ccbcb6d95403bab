using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common.Properties;
using Selledor.Baseline.GUI.Common.Ruler;

namespace Selledor.Baseline.GUI.Common.Indicators
{
    /// <summary>
    /// The handle of an indicator on one axis. A horizontal one sits under the chart box with its
    /// tip up at its value's X; a vertical one sits left of the box with its tip right at its
    /// value's Y. Positions come from the ruler's conversor, so the handle follows the axis. Its
    /// context menu asks the indicator to be deleted or moved.
    /// </summary>
    public class LittleTriangle : Control
    {
        public delegate void OnDeleteRequestedEventHandler();
        public delegate void OnMoveRequestedEventHandler();

        public event OnDeleteRequestedEventHandler DeleteRequested;
        public event OnMoveRequestedEventHandler MoveRequested;

        private readonly TypeOfTriangle _type;
        private readonly ValueScreenConversor _conversor;
        private readonly ToolStripMenuItem _deleteMenuItem = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _moveMenuItem = new ToolStripMenuItem();
        private double _value;
        private Rectangle _globalRectangle;
        private Shape _shape = Shape.Triangle;
        private double _scale = 1;

        public LittleTriangle(TypeOfTriangle type, ValueScreenConversor conversor)
        {
            _type = type;
            _conversor = conversor;
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            BackColor = Color.Transparent;
            Size = new Size(11, 11);
            Cursor = type == TypeOfTriangle.Horizontal ? Cursors.SizeWE : Cursors.SizeNS;
            _deleteMenuItem.Click += delegate { if (DeleteRequested != null) DeleteRequested(); };
            _moveMenuItem.Click += delegate { if (MoveRequested != null) MoveRequested(); };
            _moveMenuItem.Visible = false;
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add(_moveMenuItem);
            ContextMenuStrip.Items.Add(_deleteMenuItem);
            UpdateMenuString();
        }

        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                UpdatePosition();
            }
        }

        /// <summary>
        /// How many axis units one unit of the value is: 100 for a fraction shown on a ruler in
        /// percent.
        /// </summary>
        public double Scale
        {
            get { return _scale; }
            set
            {
                _scale = value;
                UpdatePosition();
            }
        }

        /// <summary>
        /// The axis range the value moves in: the conversor's first and last values of this
        /// handle's axis, in the value's unit.
        /// </summary>
        public double FirstValue
        {
            get { return (_type == TypeOfTriangle.Horizontal ? _conversor.FirstHValue : _conversor.FirstVValue) / _scale; }
        }

        public double LastValue
        {
            get { return (_type == TypeOfTriangle.Horizontal ? _conversor.LastHValue : _conversor.LastVValue) / _scale; }
        }

        /// <summary>
        /// The chart box the handle sits against.
        /// </summary>
        public Rectangle GlobalRectangle
        {
            get { return _globalRectangle; }
            set
            {
                _globalRectangle = value;
                UpdatePosition();
            }
        }

        public Shape Shape
        {
            get { return _shape; }
            set
            {
                _shape = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Shows or hides the "move to" entry of the handle's menu.
        /// </summary>
        public void HandleMoveTo(bool value)
        {
            _moveMenuItem.Visible = value;
        }

        public void UpdateMenuString()
        {
            _deleteMenuItem.Text = Resources.mnuDeleteIndicator;
            _moveMenuItem.Text = Resources.mnuMoveIndicator;
        }

        /// <summary>
        /// The tip in the host's coordinates: the top centre of a horizontal handle, the right
        /// middle of a vertical one.
        /// </summary>
        public Point GetTrianglePoint()
        {
            if (_type == TypeOfTriangle.Horizontal)
                return new Point(Left + Width / 2, Top);
            return new Point(Right, Top + Height / 2);
        }

        /// <summary>
        /// A value outside a usable axis (equal ends, infinite or not a number) leaves the handle
        /// where it is.
        /// </summary>
        private void UpdatePosition()
        {
            if (double.IsNaN(_value) || double.IsInfinity(_value) || LastValue == FirstValue)
                return;
            if (_type == TypeOfTriangle.Horizontal)
            {
                Location = new Point(_conversor.ValueToScreenCoordsH(_value * _scale) - Width / 2, _globalRectangle.Bottom);
            }
            else
            {
                Location = new Point(_globalRectangle.Left - Width, _conversor.ValueToScreenCoordsV(_value * _scale) - Height / 2);
            }
        }

        private Point[] Outline()
        {
            int w = Width - 1, h = Height - 1;
            if (_shape == Shape.Diamond)
                return new Point[] { new Point(w / 2, 0), new Point(w, h / 2), new Point(w / 2, h), new Point(0, h / 2) };
            if (_type == TypeOfTriangle.Horizontal)
                return new Point[] { new Point(w / 2, 0), new Point(w, h), new Point(0, h) };
            return new Point[] { new Point(w, h / 2), new Point(0, 0), new Point(0, h) };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Point[] outline = Outline();
            using (SolidBrush brush = new SolidBrush(Enabled ? Color.SteelBlue : Color.Gray))
            {
                e.Graphics.FillPolygon(brush, outline);
            }
            e.Graphics.DrawPolygon(Pens.Black, outline);
        }
    }
}
