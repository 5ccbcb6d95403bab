using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.Animation
{
    public class AnimatedView : UserControl
    {
        private BufferedGraphicsContext context;
        private BufferedGraphics bufferGrafx;
        /// <summary>
        /// Writers draw in list order, so later ones paint over earlier ones. A writer added twice
        /// is drawn twice.
        /// </summary>
        protected List<AnimationWriter> _writers = new List<AnimationWriter>();
        private bool _useFader = true;
        private AnimationFader _fader;

        private IContainer components;
        private Timer _timer;

        /// <summary>
        /// Get or Set the AnimationFader object that will be inserted
        /// after each animation cycle. If no fader is set, none will
        /// we used.
        /// </summary>
        public AnimationFader Fader
        {
            get { return _fader; }
            set
            {
                if (_fader != value)
                {
                    // Detaches the old fader from this control when the fader is cleared.
                    if (value == null)
                        _fader.Control = null;
                }
                _fader = value;
            }
        }

        /// <summary>
        /// Get or Set the value that indicates whether or not to use
        /// the a Fader to clear the area between Draw Cycles.
        /// </summary>
        public bool UseFader
        {
            get { return _useFader; }
            set
            {
                _useFader = value;

                if (value && _fader == null)
                    Fader = new BlackFader(this);
                else if (!value)
                    Fader = null;
            }
        }

        /// <summary>
        /// Provides access to the Timer object's Interval property.
        /// Use this property to control the rate of the animated view.
        /// </summary>
        public int TimerInterval
        {
            get { return _timer.Interval; }
            // A Windows Forms Timer rejects values below 1. The default of 25 ms is about 40
            // frames per second.
            set { _timer.Interval = value; }
        }

        /// <summary>
        /// Add an AnimationWriter to the collection of Objects that will draw
        /// the animated frames.
        /// </summary>
        /// <param name="writer"></param>
        public void Add(AnimationWriter writer)
        {
            _writers.Add(writer);
        }

        /// <summary>
        /// Remove an AnimationWriter to the collection of Objects that will draw
        /// the animated frames. The drawing of this AnimationWriter will be removed
        /// with the next frame draw.
        /// </summary>
        /// <param name="writer"></param>
        public void Remove(AnimationWriter writer)
        {
            // Only the first occurrence is removed. An absent writer is ignored.
            _writers.Remove(writer);
        }

        public AnimatedView()
        {
            InitializeComponent();
            context = BufferedGraphicsManager.Current;
            // The guard in OnResize skips resizes raised before the context was assigned, so the
            // first buffer is allocated here.
            OnResize(EventArgs.Empty);

            _fader = new BlackFader(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _timer.Start();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (context != null)
            {
                // One pixel larger than the control in each direction, so a Width x Height request
                // stays within the limit. For example, a 200x100 control gives a 201x101 maximum.
                context.MaximumBuffer = new Size(Width + 1, Height + 1);
                Graphics g = CreateGraphics();
                bufferGrafx = context.Allocate(g, new Rectangle(0, 0, Width, Height));
                // Fills the new buffer with the control's background, so the first faded frame
                // starts from it rather than from uninitialised pixels.
                InvokePaintBackground(this, new PaintEventArgs(bufferGrafx.Graphics, Bounds));
            }
        }

        private void DrawNewFrame()
        {
            Graphics g = bufferGrafx.Graphics;
            if (g == null)
                return;

            // fade the previous frame every cycle
            if (_fader != null)
                _fader.Fade(g);

            DrawNewFrame(g);

            // re-paint sys buff
            bufferGrafx.Render();
        }

        protected virtual void DrawNewFrame(Graphics g)
        {
            Region old;
            // This next for loop and the second one before Drawing the writers is
            // to prevent ghosting when multiple writers are being drawn
            foreach(AnimationWriter writer in _writers)
            {
                // Saves and restores the clip for each writer, so one writer's clip does not limit
                // the next writer's background.
                old = g.Clip;
                g.Clip = new Region(writer.Bounds);
                InvokePaintBackground(this, new PaintEventArgs(g, writer.Bounds));
                g.Clip = old;
            }
            
            // Every background is cleared before any writer draws, so a later writer's background
            // cannot erase an earlier writer's drawing.
            foreach (AnimationWriter writer in _writers)
            {
                writer.DrawFrame(g);
            }
        }


        private void Timer_Tick(object sender, EventArgs e)
        {
            // Skips ticks while either dimension is 1 pixel or less, for example when the control
            // is collapsed.
            if (Height > 1 && Width > 1) DrawNewFrame();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
                _timer.Start();
            else
                _timer.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // _timer
            // 
            this._timer.Interval = 25;
            this._timer.Tick += new System.EventHandler(this.Timer_Tick);
            // 
            // AnimatedView
            // 
            this.DoubleBuffered = true;
            this.Name = "AnimatedView";
            this.ResumeLayout(false);

        }
    }
}
