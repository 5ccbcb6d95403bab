/*
 * Draws a gradient strip that scrolls sideways and wraps around. A timer moves a pixel offset
 * forward by Speed on each tick, keeps it within the width and repaints. OnPaint draws the cached
 * gradient bitmap in two pieces, so the part pushed past the right edge appears again at the left.
 * The bitmap is rebuilt whenever the size or either color changes. The timer runs while
 * StartAnimation or enabling the control turns it on, and stops on StopAnimation or disabling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.Common
{
    public class MarqueeControl : System.Windows.Forms.UserControl
    {
        #region Constants

        private const int BELL_SHAPE = 60;
        private const int DEFAULT_WIDTH = 256;
        private const int DEFAULT_HEIGHT = 3;
        private const int DEFAULT_SPEED = 5;
        private const int DEFAULT_INTERVAL = 25;

        #endregion

        #region Private Fields

        private uint _speed;

        /// <summary>
        /// Scroll offset in pixels; the tick handler keeps it in the range 0 to width minus 1.
        /// </summary>
        private int _xPosition;

        private Color _startColor;

        private Color _endColor;

        /// <summary>
        /// Cached gradient at client size; stays null until the control has a nonzero width and
        /// height.
        /// </summary>
        private Bitmap _gradientBitmap;

        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.Timer animationTimer;

        #endregion

        #region Constructors

        public MarqueeControl()
        {
            InitializeComponent();

            //	Default values
            _speed = DEFAULT_SPEED;
            _startColor = Color.White;
            // Constructor sets fields directly, so the gradient is built explicitly once both
            // colors are assigned.
            _endColor = Color.FromArgb(0, 84, 227);
            // If the client area is still empty here, nothing is built, and the first
            // OnSizeChanged builds the bitmap.
            MakeGradientBitmap();

            // A 25 ms interval with the default speed of 5 moves the strip 200 pixels per second.
            animationTimer.Interval = DEFAULT_INTERVAL;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Pixels moved per tick; the tick handler casts it to int.
        /// </summary>
        public uint Speed
        {
            set {  this._speed = value; }

            get { return _speed; }
        }

        public Color StartColor
        {
            get { return _startColor; }

            set {
                _startColor = value;
                MakeGradientBitmap();
            }
        }

        public Color EndColor
        {
            get { return _endColor; }

            set {
                _endColor = value;
                MakeGradientBitmap();
            }
        }

        #endregion Public Properties

        #region Public Methods
        public void StartAnimation()
        {
            animationTimer.Enabled = true;
        }

        public void StopAnimation()
        {
            animationTimer.Enabled = false;
        }
        #endregion

        #region Override Methods

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The timer follows Enabled, so disabling the control stops the animation even after
            // StartAnimation.
            animationTimer.Enabled = this.Enabled;
        }
        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            MakeGradientBitmap();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_gradientBitmap != null) {
                Graphics g = e.Graphics;
                // rec selects the rightmost _xPosition columns of the bitmap. For example, with
                // width 100 and offset 30, the whole bitmap is drawn at x=30, so its last 30
                // columns fall past the edge. Columns 70 to 99 are then drawn at x=0 to fill the
                // gap.
                Rectangle rec = this.ClientRectangle;
                rec.Width = _xPosition;
                rec.X = this.ClientRectangle.Width - _xPosition;

                g.DrawImage(this._gradientBitmap, _xPosition, 0, this.ClientRectangle, GraphicsUnit.Pixel);
                g.DrawImage(this._gradientBitmap, 0, 0, rec, GraphicsUnit.Pixel);
            }
        }

        #endregion Overrides

        #region Event Handler

        /// <summary>
        /// Called when the animation timer fires.
        /// </summary>
        private void animationTimer_Tick(object sender, System.EventArgs e)
        {
            // The modulo keeps the offset inside the width; a zero-width control skips the tick.
            if (this.ClientRectangle.Width == 0)
                return;
            // For example, width 100, position 98 and speed 5 give 103 % 100 = 3.
            _xPosition = (_xPosition + (int)_speed) % this.ClientRectangle.Width;
            this.Invalidate();
        }

        #endregion 

        #region Helper Methods

        private void MakeGradientBitmap()
        {
            if (this.ClientRectangle.Width == 0 ||
                this.ClientRectangle.Height == 0)
                return;

            // The previous bitmap is released before it is replaced, since every size or color
            // change makes a new one.
            if (this._gradientBitmap != null)
                this._gradientBitmap.Dispose();

            // Reading Handle creates the window handle if needed; the bitmap takes its resolution
            // from the window's Graphics.
            Graphics gHwnd = Graphics.FromHwnd(this.Handle);
            this._gradientBitmap = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height, gHwnd);
            gHwnd.Dispose();

            LinearGradientBrush lgb = new LinearGradientBrush(this.ClientRectangle, this._startColor, this._endColor,
                                                              LinearGradientMode.Horizontal);
            // A bell-shaped falloff puts the pure end color at 60% of the width and fades to the
            // start color at both edges.
            lgb.SetSigmaBellShape(0.6f);

            Graphics g = Graphics.FromImage(this._gradientBitmap);
            g.FillRectangle(lgb, this.ClientRectangle);
            lgb.Dispose();
            g.Dispose();
        }

        #endregion Helper Methods

        #region Initialization

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                this._gradientBitmap.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.animationTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // animationTimer
            // 
            this.animationTimer.Tick += new System.EventHandler(this.animationTimer_Tick);
            // 
            // MarqueeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true; 
            this.Name = "MarqueeControl";
            this.Size = new System.Drawing.Size(150, 4);
            this.ResumeLayout(false);

        }
        #endregion Initialization
    }
}
