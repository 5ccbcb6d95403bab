/*
 * Implements a spring-loaded jog control: a pill-shaped track with a round button that the user
 * drags left or right of centre, and that snaps back to centre when the mouse is released. The
 * button position is kept as a signed pixel offset from the control's centre and scaled to a
 * signed value between -MaxValue and MaxValue. While the left mouse button is held, a timer raises
 * Slide every SlideInterval milliseconds with the current value. The track and button are
 * pre-rendered into two bitmaps whenever size or colours change, and OnPaint only copies them to
 * the screen; ValidateShadowSize has to size those bitmaps and the travel limits before they are
 * redrawn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SelleDor.Components.WinForms.SliderControl
{
    public class Slider : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Pre-rendered track image. It only grows on resize, so it may be larger than the control;
        /// OnPaint reads just the clipped area.
        /// </summary>
        private Bitmap bmpShadow;
        /// <summary>
        /// Pre-rendered button image, a square whose side is the control height minus 10. Its
        /// SliderColor background is made transparent when painted.
        /// </summary>
        private Bitmap bmpButton;
        private int iMaxValue = 100;
        /// <summary>
        /// Button offset in pixels from the control's horizontal centre: 0 is centred, negative is
        /// left. It stays between iSliderMaxLeft and iSliderMaxRight.
        /// </summary>
        private int iButtonPosition;
        private int iSliderCenter;
        /// <summary>
        /// Negative travel limit; iSliderMaxRight is always its mirror, so travel is symmetric
        /// about the centre.
        /// </summary>
        private int iSliderMaxLeft;
        private int iSliderMaxRight;
        private Color colorSlider = Color.LightGray;
        private Color colorButton = Color.BurlyWood;
        private bool bMouseDown;
        private IContainer components;
        private System.Windows.Forms.Timer timer;

        public Slider()
        {
            // A 1x1 placeholder so ValidateShadowSize always has a bitmap to compare sizes with
            // and dispose.
            bmpShadow = new Bitmap(1, 1);
            InitializeComponent();
            ValidateShadowSize(Size);
            DrawBackgroundOnShadow();
        }

        #region Misc

        /// <summary>
        /// Scales a pixel offset to a value, using whichever limit lies on that side. With MaxValue
        /// 100 and limits of ±125, an offset of -50 gives -(100*-50/-125) = -(40) = -40. Integer
        /// division truncates toward zero.
        /// </summary>
        private int ButtonPositionToValue(int i)
        {
            return (i > 0) ? iMaxValue * i / iSliderMaxRight : -(iMaxValue * i / (iSliderMaxLeft));
        }

        /// <summary>
        /// Inverse of ButtonPositionToValue, with the same per-side scaling and truncation.
        /// </summary>
        private int ValueToButtonPosition(int i)
        {
            return (i > 0) ? iSliderMaxRight * i / iMaxValue : -(iSliderMaxLeft * i / (iMaxValue));
        }

        /// <summary>
        /// Button coordinates are offsets from the control's centre; graphics coordinates are
        /// client pixels.
        /// </summary>
        protected int ToButtonCoords(int i)
        {
            return i - iSliderCenter;
        }

        protected int ToGraphicsCoords(int i)
        {
            return iSliderCenter + i;
        }

        protected Point ToGraphicsCoords(Point pt)
        {
            Point ptRet = new Point();
            ptRet.X = ToGraphicsCoords(pt.X);
            ptRet.Y = pt.Y;
            return ptRet;
        }

        /// <summary>
        /// Shifts only the X coordinate; Y and size are unchanged.
        /// </summary>
        protected Rectangle ToGraphicsCoords(Rectangle rect)
        {
            return new Rectangle(ToGraphicsCoords(rect.Location), rect.Size);
        }
        #endregion

        #region Properties
        #region Overridden properties
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                // The track bitmap is cleared to BackColor, so it has to be re-rendered for the
                // new colour to show.
                InvalidateShadows();
            }
        }
        #endregion

        public int Value
        {
            // Signed value for the current button position, 0 when the button is centred.
            get { return ButtonPositionToValue(ButtonPosition); }
        }

        public int MaxValue
        {
            get { return iMaxValue; }
            set
            {
                // Zero and negative values throw, so the divisions in the conversion methods
                // always have a positive MaxValue.
                if (value <= 0) throw new ArgumentException("MaxValue must be >= 0");
                iMaxValue = Math.Max(value, 1);
            }
        }

        /// <summary>
        /// Milliseconds between Slide events while the button is held.
        /// </summary>
        public int SlideInterval
        {
            get { return timer.Interval; }
            set { timer.Interval = value; }
        }

        public Color SliderColor
        {
            get { return colorSlider; }
            set
            {
                colorSlider = value;
                InvalidateShadows();
            }
        }

        public Color ButtonColor
        {
            get { return colorButton; }
            set
            {
                colorButton = value;
                InvalidateShadows();
            }
        }
        #endregion

        #region Events

        protected override void OnPaint(PaintEventArgs e)
        {
            //Draw Background
            e.Graphics.DrawImage(bmpShadow,
                                 e.ClipRectangle,
                                 e.ClipRectangle, 
                                 GraphicsUnit.Pixel);

            //Draw Button
            Rectangle rectButton = ToGraphicsCoords(ButtonRectangle);
            // The button is redrawn only when it lies in the repainted area. MoveButtonTo
            // invalidates both the old and new button rectangles.
            if(rectButton.IntersectsWith(e.ClipRectangle))
            {
                ImageAttributes ia = new ImageAttributes();
                // Pixels in SliderColor become transparent, hiding the square corners around the
                // round button. A ButtonColor equal to SliderColor would make the button face
                // transparent too.
                ia.SetColorKey(SliderColor, SliderColor);
                e.Graphics.DrawImage(bmpButton, rectButton, 
                                     0, 0, 
                                     bmpButton.Width, bmpButton.Height, 
                                     GraphicsUnit.Pixel, ia);
                ia.Dispose();
            }

            base.OnPaint(e);
        }
        
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button starts a drag, but any button release ends it in OnMouseUp.
            if (e.Button == MouseButtons.Left)
            {
                bMouseDown = true;
                StartButtonMove(ToButtonCoords(e.X));
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if(bMouseDown)
                MoveButtonTo(ToButtonCoords(e.X));
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bMouseDown = false;
            // Stops the timer and returns the button to centre, so the value falls back to 0.
            EndButtonMove();
            base.OnMouseUp(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Resizing first recomputes bitmap sizes and travel limits, then re-renders both
            // images into them.
            ValidateShadowSize(Size);
            InvalidateShadows();
            base.OnResize(e);
        }

        int ButtonPosition
        {
            get { return iButtonPosition; }
        }

        Rectangle ButtonRectangle
        {
            // Centres the button bitmap horizontally on ButtonPosition and vertically in the
            // control, still in button coordinates.
            get { return new Rectangle(ButtonPosition - bmpButton.Width / 2, 
                                       (Height - bmpButton.Height) / 2, 
                                       bmpButton.Width, 
                                       bmpButton.Height);
            }
        }

        void StartButtonMove(int iPosition)
        {
            Cursor = Cursors.SizeWE;
            // The button jumps to the press point at once, and the timer begins firing Slide
            // events from there.
            MoveButtonTo(iPosition);
            timer.Start();
        }

        void MoveButtonTo(int iPosition)
        {
            iPosition = Math.Max(iSliderMaxLeft, iPosition);
            iPosition = Math.Min(iSliderMaxRight, iPosition);

            // The old rectangle has to be captured before the position changes, so the area the
            // button leaves is repainted.
            Rectangle rectOld = ToGraphicsCoords(ButtonRectangle);

            iButtonPosition = iPosition;

            Rectangle rectNew = ToGraphicsCoords(ButtonRectangle);
            Invalidate(Rectangle.Union(rectOld, rectNew));
        }

        void EndButtonMove()
        {
            Cursor = Cursors.Default;
            timer.Stop();
            MoveButtonTo(0);
        }

        void InvalidateShadows()
        {
            DrawBackgroundOnShadow();
            DrawButton();
            Invalidate();
        }

        void ValidateShadowSize(Size newSize)
        {
            if(newSize.Width > bmpShadow.Width || newSize.Height > bmpShadow.Height)
            {
                bmpShadow.Dispose();
                bmpShadow = new Bitmap(Math.Max(1, newSize.Width), Math.Max(1, newSize.Height));
            }

            // The button is a square 10 pixels shorter than the control. For the default 410x82
            // size it is 72x72.
            bmpButton = new Bitmap(Math.Max(1, newSize.Height - 10), Math.Max(1, newSize.Height - 10));

            iSliderCenter = newSize.Width / 2;
            // Half the width, less half the corner radius, a 4 pixel margin and half the button.
            // At 410x82 that is -(205 - 40 - 4 - 36) = -125, so travel is ±125 pixels.
            iSliderMaxLeft = -(newSize.Width / 2 - (Height - 1) / 2 - 4 - bmpButton.Width / 2);
            iSliderMaxRight = -iSliderMaxLeft;
        }

        void DrawButton()
        {
            SolidBrush brushSlider = new SolidBrush(SliderColor);
            SolidBrush brushButton = new SolidBrush(ButtonColor);
            Pen penSlider = new Pen(SliderColor);

            Graphics g = Graphics.FromImage(bmpButton);
            g.SmoothingMode = SmoothingMode.HighQuality;

            //Flood fill with slider color
            g.Clear(SliderColor);

            //Draw ellipse
            g.FillEllipse(brushButton, 0, 0, bmpButton.Width - 1, bmpButton.Height - 1);
            g.DrawEllipse(Pens.Black, 0, 0, bmpButton.Width - 1, bmpButton.Height - 1);

            //Draw small ellipse
            g.FillEllipse(Brushes.Black, 
                          bmpButton.Width / 2 - 2, bmpButton.Height / 2 - 2, 
                          4, 4);

            g.SmoothingMode = SmoothingMode.None;
           
            g.SmoothingMode = SmoothingMode.HighQuality;
            
            g.Dispose();
            penSlider.Dispose();
            brushSlider.Dispose();
            brushButton.Dispose();
        }

        void DrawBackgroundOnShadow()
        {
            // Uses the full height as the diameter of the rounded ends, which makes the track a
            // pill with semicircular sides.
            int iCornerRadius = Height - 1;
            //Draw shadow
            GraphicsPath path = new GraphicsPath();
            path.AddLine(new Point(iCornerRadius / 2, 0), new Point(Width - iCornerRadius / 2, 0));
            // Right end: a half circle swept clockwise from the top, through the right side, to
            // the bottom.
            path.AddArc(new Rectangle(new Point(Width - Height, 0), new Size(iCornerRadius, iCornerRadius)), 270, 180);
            path.AddLine(new Point(Width - iCornerRadius / 2, iCornerRadius), new Point(Height / 2, iCornerRadius));
            // Left end: a half circle from the bottom, through the left side, back to the top,
            // which closes the outline.
            path.AddArc(new Rectangle(new Point(0, 0), new Size(iCornerRadius, iCornerRadius)), 90, 180);

            Graphics g = Graphics.FromImage(bmpShadow);

            g.SmoothingMode = SmoothingMode.HighQuality;

            //Create pens
            Pen pen = new Pen(Color.Black, 2);
            SolidBrush brush = new SolidBrush(SliderColor);

            //Flood fill with background color
            g.Clear(BackColor);

            //Draw path
            g.FillPath(brush, path);
            g.DrawPath(pen, path);

            //Draw line in the middle
            int iLineY = iCornerRadius / 2;
            // Inset of the centre line from the rounded ends, also used as the width and height of
            // the arrowheads.
            int iOffset = 4;

            Pen arrow = new Pen(Color.Black);
            arrow.CustomStartCap = new AdjustableArrowCap(iOffset, iOffset);
            arrow.CustomEndCap = new AdjustableArrowCap(iOffset, iOffset);    

            //Draw middle line           
            g.DrawLine(SystemPens.ControlDark,
                       new Point(iCornerRadius / 2 + iOffset, iLineY),
                       new Point(Width - iCornerRadius / 2 - iOffset, iLineY));
            
            //Draw arrow
            g.DrawLine(arrow,
                      new Point(iCornerRadius / 2, iLineY + 1),
                      new Point(Width - iCornerRadius / 2, iLineY + 1));

            //Draw small ellipse in the middle
            g.FillEllipse(Brushes.Black, Width / 2 - 3, iLineY - 3, 6, 6);      
            
            arrow.Dispose();
            brush.Dispose();
            pen.Dispose();
            g.Dispose();
        }
        #endregion

        private void timer_Tick(object sender, EventArgs e)
        {
            // No event is raised while the button sits at centre or within the range that
            // truncates to 0.
            if(ButtonPositionToValue(ButtonPosition) != 0)
                OnSlide(new SlideEventArgs(ButtonPositionToValue(ButtonPosition)));
        }
        
        #region Events Overriden

        public event SlideEventHandler Slide;

        protected void OnSlide(SlideEventArgs e)
        {
            if (Slide != null)
                Slide(this, e);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The timer was created in this container, so disposing it also disposes the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // Slider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(32, 20);
            this.Name = "Slider";
            this.Size = new System.Drawing.Size(410, 82);
            this.ResumeLayout(false);

        }

    }

    /// <summary>
    /// Carries the signed slider value for one Slide event, between -MaxValue and MaxValue.
    /// </summary>
    public class SlideEventArgs : EventArgs
    {
        protected int iValue;

        public SlideEventArgs(int iValue)
        {
            this.iValue = iValue;
        }

        public int Value
        {
            get { return iValue; }
        }
    }
}
