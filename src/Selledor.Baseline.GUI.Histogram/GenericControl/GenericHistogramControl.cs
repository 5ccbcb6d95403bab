using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;

namespace Selledor.Baseline.GUI.Histogram.GenericControl
{
    internal partial class GenericHistogramControl : GenericBaselineGraphicControl
    {
        private Rectangle _internalRectangle;
        /// <summary>
        /// Guards histogramValues and maxHeight together, so a paint never sees a new list paired
        /// with the old maximum.
        /// </summary>
        private Object thisLock = new Object();
        List<HistogramValue> histogramValues = new List<HistogramValue>();
        private Color _barBorderColor = Color.Black;
        private Color _barFillColor1 = Color.White;
        private Color _barFillColor2 = Color.CadetBlue;
        private int maxHeight = 0;
        private Boolean _allEqualBars = false;


        public GenericHistogramControl()
        {
            // Double buffering with all painting done in WM_PAINT keeps the bars from flickering
            // when the control is redrawn on resize.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        /// <summary>
        /// When true, every bar gets the same truncated integer width. When false, widths differ by
        /// a pixel so the bars fill the whole width.
        /// </summary>
        public Boolean AllEqualBars
        {
            get { return _allEqualBars; }
            set { _allEqualBars = value; }
        }


        #region "properties"
        public Color BarBorderColor
        {
            get
            {
                return _barBorderColor;
            }
            set
            {
                _barBorderColor = value;
            }
        }

        public Color BarFillColor1
        {
            get
            {
                return _barFillColor1;
            }
            set
            {
                _barFillColor1 = value;
            }
        }

        public Color BarFillColor2
        {
            get
            {
                return _barFillColor2;
            }
            set
            {
                _barFillColor2 = value;
            }
        }

        /// <summary>
        /// Where the bars are drawn; the whole control while no host (a ruler) has set it.
        /// </summary>
        public Rectangle InternalRectangle
        {
            get
            {
                return _internalRectangle.IsEmpty ? ClientRectangle : _internalRectangle;
            }
            set
            {
                _internalRectangle = value;
            }
        }

        /// <summary>
        /// Integer division truncates: 725 / 8 gives 90, leaving 5 pixels unused on the right. Only
        /// read inside the drawing loop, so the list is never empty here.
        /// </summary>
        private int BoxWidth
        {
            get
            {
                return InternalRectangle.Width / histogramValues.Count;
            }
        }
        #endregion

        /// <summary>
        /// Keeps the caller's list itself, not a copy. maxHeight restarts at 0, so heights at or
        /// below zero never raise it. Does not repaint; the caller must invalidate.
        /// </summary>
        public void SetHistogramContents(List<HistogramValue> values)
        {
            lock (thisLock)
            {
                maxHeight = 0;
                histogramValues = values;
                foreach (HistogramValue value in values)
                {
                    if (value.Height > maxHeight)
                    {
                        maxHeight = value.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Bars are scaled to the current size, so any resize needs a full redraw.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Invalidate();
        }

        /// <summary>
        /// Bars go left to right in list order. The tallest value fills InternalRectangle.Height
        /// and the others are scaled in proportion.
        /// </summary>
        protected override void DrawDefinitiveControl(Graphics g)
        {
            lock (thisLock)
            {
                //calculates the width of the boxes
                double widthOfBoxes = (double)InternalRectangle.Width / histogramValues.Count;
                int rectangleWidth = 0;
                int actualAxaboveIntegerPosition = 0;
                double integerPosition = 0;
                int rectangleHeight = 0;
                int fromValueX = 0;
                foreach (HistogramValue hv in histogramValues)
                {
                    //calculates the height of the boxes
                    rectangleHeight = (int)((double)hv.Height * InternalRectangle.Height / maxHeight);
                    
                    //gets the x- Position of the integer value after the current value (coordinate system is screen coordinates)
                    //if all the boxes should have the same size this calculation is wrong; in that case only the width of the boxes is
                    //used to calculate the rectangles, this way all rectangles have the same width
                    integerPosition = (actualAxaboveIntegerPosition + 1) * widthOfBoxes;

                    //gets the integer value
                    if (AllEqualBars == false)
                    {
                        // Each right edge is rounded from its exact position, so error never
                        // builds up. With 725 pixels and 8 bars the edges fall at 90.625, 181.25,
                        // 271.875, giving widths 91, 90, 91.
                        rectangleWidth = (int)(Math.Round(integerPosition - fromValueX));
                    }
                    else
                    {
                        // fromValueX is rebuilt from the index here, so the running sum after this
                        // block has no effect in this mode.
                        rectangleWidth = BoxWidth;
                        //also the fromValue must be calculated
                        fromValueX = BoxWidth * actualAxaboveIntegerPosition;
                    }

                    //only draws the rectangles if the boxsizes are valid
                    if (rectangleHeight > 0 && rectangleWidth > 0)
                    {
                        Rectangle rect;

                        //draws the rectangle
                        if (histogramValues.Count > 1)
                        {
                            //This rectangle has a height of one pixel less than it should be because otherwise the rectangle
                            //will be cut off at the bottom
                            rect = new Rectangle(InternalRectangle.Left + fromValueX, InternalRectangle.Bottom - rectangleHeight,
                                rectangleWidth, rectangleHeight - 1);
                        }
                        else
                        {
                            //This is the case where there is only one box it is drawn in the middle
                            //this one is more challenging because a middle rectangle should be drawn but the middle is in the length of the
                            //Widt, not in the length of the rectangle
                            int lowestBoxHeight = (int)(InternalRectangle.Width * 0.05);
                            // A single bar is drawn centred, 5% of the width wide and at full
                            // height whatever its value. A width of 400 gives a 20-pixel bar
                            // starting at Left + 190.
                            int xMiddlePosition = (InternalRectangle.Width / 2) + InternalRectangle.Left;
                            rect = new Rectangle(xMiddlePosition - (lowestBoxHeight / 2), InternalRectangle.Y,
                                (int)(InternalRectangle.Width * 0.05), InternalRectangle.Height - 1);

                        }

                        // The border is drawn first, and the fill below is inset so it does not
                        // cover it.
                        using (Pen boundaryPen = new Pen(_barBorderColor))
                        {
                            g.DrawRectangle(boundaryPen, rect);
                        }
                        
                        //fills the the rectangle
                        rect.X += 1;
                        // DrawRectangle paints one pixel past Width and Height but FillRectangle
                        // does not, so moving only the left and top in by one keeps all four
                        // border lines visible.
                        rect.Width -= 1;
                        rect.Y += 1;
                        rect.Height -= 1;

                        // A bar one pixel wide or high has no interior left, and a gradient brush
                        // cannot be built over an empty rectangle.
                        if (rect.Height > 0 && rect.Width > 0)
                        {
                            // An angle of 92 degrees runs the gradient almost straight down, from
                            // BarFillColor1 at the top to BarFillColor2 at the bottom.
                            using (LinearGradientBrush brush = new
                                LinearGradientBrush(rect, BarFillColor1, BarFillColor2, 92))
                            {
                                g.FillRectangle(brush, rect);
                            }
                        }
                    }

                    //the x-position of the next box;
                    fromValueX += rectangleWidth;

                    //calculates the position of the next integer value (screen coordinates)
                    actualAxaboveIntegerPosition += 1;

                }
            }
        }

        /// <summary>
        /// One histogram bar. Drawing reads only Height, while From and To are carried as the bar's
        /// range.
        /// </summary>
        public class HistogramValue
        {
            private double from;
            private double to;
            private int height;

            public HistogramValue(double fromValue, double toValue, int heightValue)
            {
                from = fromValue;
                to = toValue;
                height = heightValue;
            }

            public HistogramValue()
            {
                from = 0;
                to = 0;
                height = 0;
            }

            public double From
            {
                get
                {
                    return from;
                }
                set
                {
                    from = value;
                }
            }

            public double To
            {
                get
                {
                    return to;
                }
                set
                {
                    to = value;
                }
            }
            public int Height
            {
                get
                {
                    return height;
                }
                set
                {
                    height = value;
                }
            }
        }
    }
}
