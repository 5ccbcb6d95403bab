using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using Selledor.Baseline.GUI.Common;
using SelleDor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.CashflowCurve.Properties;

namespace Selledor.Baseline.GUI.CashflowCurve.GenericControl
{
    /// <summary>
    /// A class for generic Cashflow Curves.
    /// </summary>
    internal partial class GenericCashflowCurve : GenericBaselineGraphicControl
    {
        private Rectangle _internalRectangle;

        private IValueHandler _aValueHandler;

        /// <summary>
        /// When true, the first three curves take the best, probable and worst pens by their
        /// position.
        /// </summary>
        private bool _workAsIfThereAreThreeCurves;

        private List<KeyValuePair<int, double>> _irr;

        /// <summary>
        /// A curve is a list of values drawn as connected segments in list order.
        /// </summary>
        private class CFCurve
        {
            //creates a curve
            public CFCurve()
            {
            }

            //this variable contains a list of CFCurvesValues
            private List<CFCurveValue> _values = new List<CFCurveValue>();

            private bool _highlighted;

            //property to manage the Values of the curve
            public List<CFCurveValue> Values
            {
                get { return _values; }
                set { _values = value; }
            }

            //true if the curve must be highlighted
            //false otherwise
            public bool Highlighted
            {
                get { return _highlighted; }
                set { _highlighted = value; }
            }
        }

        /// <summary>
        /// This class represents each value of a Cashflow curve.
        /// A Cashflow curve contains a list of this type of class.
        /// </summary>
        public class CFCurveValue
        {
            /// <summary>
            /// Wc is the horizontal position and value is the vertical one.
            /// </summary>
            private long wc;
            private double value;

            /// <summary>
            /// Constructs type of curve value, with two values.
            /// </summary>
            /// <param name="aValue">The double value.</param>
            /// <param name="aWc">The long value.</param>
            public CFCurveValue(double aValue, long aWc)
            {
                wc = aWc;
                value = aValue;
            }

            /// <summary>
            /// Builds default value for CFCurveValue.
            /// </summary>
            public CFCurveValue()
            {
                value = 0;
                wc = 0;
            }

            /// <summary>
            /// Gets or sets the wc value.
            /// </summary>
            public long Wc
            {
                get { return wc; }
                set { wc = value; }
            }

            /// <summary>
            /// Gets or sets the value.
            /// </summary>
            public double Value
            {
                get { return this.value; }
                set { this.value = value; }
            }
        }

        //list of curves to draw
        private List<CFCurve> _curves = new List<CFCurve>();

        //MaxValue is the maximum value in the Y axis
        private double _maxValue = double.MinValue;

        //MinValue is the minimum value in the Y axis
        private double _minValue = double.MaxValue;

        /// <summary>
        /// Gets or sets the value to say if we should shoe three curves instead of hight/low point.
        /// </summary>
        public bool WorkAsIfThereAreThreeCurves
        {
            get { return _workAsIfThereAreThreeCurves; }
            set { _workAsIfThereAreThreeCurves = value; }
        }

        /// <summary>
        /// Gets or sets the probablt curve color.
        /// </summary>
        public Color ProbableCurveColor
        {
            get { return _probableCurveColor; }
            set { _probableCurveColor = value; }
        }

        /// <summary>
        /// Gets or sets the probable curve width.
        /// </summary>
        public float ProbableCurveWidth
        {
            get { return _probableCurveWidth; }
            set { _probableCurveWidth = value; }
        }

        /// <summary>
        /// Gets or sets the worst curve color.
        /// </summary>
        public Color WorstCurveColor
        {
            get { return _worstCurveColor; }
            set { _worstCurveColor = value; }
        }

        /// <summary>
        /// Gets or sets the worst curve width.
        /// </summary>
        public float WorstCurveWidth
        {
            get { return _worstCurveWidth; }
            set { _worstCurveWidth = value; }
        }

        /// <summary>
        /// Gets or sets the best curve color.
        /// </summary>
        public Color BestCurveColor
        {
            get { return _bestCurveColor; }
            set { _bestCurveColor = value; }
        }
        /// <summary>
        /// Gets or sets the best curve width.
        /// </summary>
        public float BestCurveWidth
        {
            get { return _bestCurveWidth; }
            set { _bestCurveWidth = value; }
        }

        /// <summary>
        /// Gets or sets the value of the curve.
        /// </summary>
        public IValueHandler AValueHandler
        {
            get { return _aValueHandler; }
            set { _aValueHandler = value; }
        }

        /// <summary>
        /// Gets or sets the internal rectangle.
        /// </summary>
        public Rectangle InternalRectangle
        {
            get { return _internalRectangle; }
            set { _internalRectangle = value; }
        }
        
		/// <summary>
        /// Gets the distance between the minimum and the maximum value.
        /// </summary>
        private double MaxDistance
        {
            get
            {
                // This is zero only when no value is below zero or above zero, which also holds on
                // the reset sentinels before any curve is added.
                return ((_minValue < 0 ? Math.Abs(_minValue) : 0) +
                    (_maxValue > 0 ? _maxValue : 0));
            }
        }

        //specifies if the cashflow curves should be drawn
        private bool _drawCurves = true;

        //set or retrieves the value of drawCurves
        public bool DrawCurves
        {
            set { _drawCurves = value; }
            get { return _drawCurves; }
        }

        //probable curve color
        private Color _probableCurveColor = Color.Black;

        //probable curve width
        private Single _probableCurveWidth = 1;

        //worst curve color
        private Color _worstCurveColor = Color.Black;

        //worst curve width
        private Single _worstCurveWidth = 1;

        //best curve color
        private Color _bestCurveColor = Color.Black;

        //best curve width
        private Single _bestCurveWidth = 1;

        /// <summary>
        /// Construct the generic cashflow curve.
        /// </summary>
        public GenericCashflowCurve()
        {
            //
            // used to avoid flickering when repaint
            //
            base.SetStyle(ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer,
                true);

            InitializeComponent();
        }

        /// <summary>
        /// Adds new curve to the curves list.
        /// </summary>
        /// <param name="values">The values of the cashflow.</param>
        /// <param name="highlighted">Is a highlighted cashflow.</param>
        public void AddCurve(List<CFCurveValue> values, bool highlighted)
        {
            //create basic curve
            CFCurve curve = new CFCurve();
            // The caller's list is stored, not copied. Later edits to it change the drawing but
            // not the stored min and max.
            curve.Values = values;
            curve.Highlighted = highlighted;


            //add basic curve to the curves list
            this._curves.Add(curve);
            // The range only widens as curves are added. Removing data requires ResetCurves to
            // shrink it again.
            foreach (CFCurveValue cfCurveValue in values)
            {
                _maxValue = Math.Max(_maxValue, cfCurveValue.Value);
                _minValue = Math.Min(_minValue, cfCurveValue.Value);
            }
        }

        /// <summary>
        /// Reset the current list of curves.
        /// </summary>
        /// <param name="refresh">Refresh values.</param>
        public void ResetCurves(bool refresh)
        {
            _curves.Clear();
            // The sentinels make the first Math.Max and Math.Min in AddCurve take the first real
            // value.
            _maxValue = double.MinValue;
            _minValue = double.MaxValue;
            if (refresh)
            {
                //Refresh control if required.
                Invalidate();
            }
        }

        /// <summary>
        /// Draws definitive control.
        /// </summary>
        /// <param name="g">The Graphic object to draw on.</param>
        protected override void DrawDefinitiveControl(Graphics g)
        {
            // An empty or inverted rectangle draws nothing, not even the IRR box.
            if (InternalRectangle.Height > 0 && InternalRectangle.Width > 0)
            {
                //List to save gradient paths.
                List<GraphicsPath> paths = new List<GraphicsPath>();
                for (int i = 0; i < _curves.Count; i++)
                {
                    CFCurve curve = _curves[i];
                    Point lastPoint = Point.Empty;
                    GraphicsPath gp = new GraphicsPath();
                    //get maximum wc value for the horizontal axis
                    long maxWc = curve.Values[curve.Values.Count - 1].Wc;
                    // Each pass draws the segment from value j to value j+1. A curve with one
                    // value draws nothing and leaves lastPoint empty, so its label lands near the
                    // control origin.
                    for (int j = 0; j < curve.Values.Count - 1; j++)
                    {
                        Point point1;
                        Point point2;

                        // Vertical mapping: MaxDistance spans from the negative minimum up to the
                        // positive maximum, as the ruler does, and the offset from the lower of
                        // _minValue and zero is scaled onto the rectangle height. For example,
                        // with min -50, max 150 and a height of 200, MaxDistance is 200, so 150
                        // lands on Top and -50 on Bottom.
                        if (MaxDistance != 0)
                        {
                            //First basic version.
                            point1 = new Point((int)(curve.Values[j].Wc * InternalRectangle.Width / maxWc) + InternalRectangle.Left,
                                InternalRectangle.Bottom - (int)((curve.Values[j].Value - Math.Min(_minValue, 0)) * InternalRectangle.Height / (MaxDistance)));
                            // Horizontal mapping uses long integer division, so for example Wc 6
                            // of maxWc 12 on a width of 300 gives Left + 150.
                            point2 = new Point((int)(curve.Values[j + 1].Wc * InternalRectangle.Width / maxWc) + InternalRectangle.Left,
                                InternalRectangle.Bottom - (int)((curve.Values[j + 1].Value - Math.Min(_minValue, 0)) * InternalRectangle.Height / (MaxDistance)));
                            gp.AddLine(point1, point2);
                        }
                        else
                        {
                            //First basic version.
                            point1 = new Point((int)(curve.Values[j].Wc * InternalRectangle.Width / maxWc) + InternalRectangle.Left,
                                InternalRectangle.Bottom);
                            point2 = new Point((int)(curve.Values[j + 1].Wc * InternalRectangle.Width / maxWc) + InternalRectangle.Left,
                                InternalRectangle.Bottom);
                            gp.AddLine(point1, point2);

                        }
                        lastPoint = point2;
                        if (WorkAsIfThereAreThreeCurves)
                        {
                            Pen pen = null;
                            // In three-curve mode the curve's position chooses the pen: 0 best, 1
                            // probable, 2 worst. Highlighted is ignored here.
                            switch (i)
                            {
                                case 0:
                                    pen = new Pen(_bestCurveColor, _bestCurveWidth);
                                    break;
                                case 1:
                                    pen = new Pen(_probableCurveColor, _probableCurveWidth);
                                    break;
                                case 2:
                                    pen = new Pen(_worstCurveColor, _worstCurveWidth);
                                    break;
                                default:
                                    pen = new Pen(Color.Black, 1);
                                    break;
                            }
                            g.DrawLine(pen, point1, point2);
                            pen.Dispose();
                        }
                        else
                        {
                            // Outside three-curve mode every curve is black, and a highlighted
                            // curve is drawn twice as thick.
                            if (curve.Highlighted)
                            {
                                using (Pen blackPen = new Pen(Brushes.Black, 2))
                                {
                                    g.DrawLine(blackPen, point1, point2);
                                }
                            }
                            else
                            {
                                g.DrawLine(Pens.Black, point1, point2);
                            }
                        }
                    }
                    paths.Add(gp);
                    // The plain normalized value is used only when no value handler is set.
                    String s = NumberNormalizer.NormalizeNumber(curve.Values[curve.Values.Count - 1].Value).ToString();
                    PointF drawPoint = lastPoint;
                    // Moving 5 pixels right and 5 up places the label beside the curve's final
                    // point.
                    drawPoint.X += 5;
                    drawPoint.Y -= 5;
                    //Write last Value
                    if (_aValueHandler != null)
                    {
                        // The handler is loaded with each curve's final value in turn, so it holds
                        // the last curve's value after painting.
                        _aValueHandler.LoadValue(NumberNormalizer.NormalizeNumber(curve.Values[curve.Values.Count - 1].Value));
                        s = _aValueHandler.ConvertToString();
                        g.DrawString(s, this.Font, _aValueHandler.GetStringBrush(), drawPoint);
                    }
                    else
                    {
                        g.DrawString(s, this.Font, Brushes.Black, drawPoint);
                    }
                }

                int paddingHorizontal = 5;
                int paddingVertical = 3;

                // The box is 100 by (3 + 2) * 10 = 50 pixels, which fits the title and the three
                // rows drawn at offsets 15, 25 and 35.
                Rectangle rect = new Rectangle(InternalRectangle.Location.X, InternalRectangle.Location.Y, 100, (paddingVertical + 2) * 10);

                using (Brush br = new LinearGradientBrush(rect,
                                Color.FromArgb(180, Color.LightBlue),
                                Color.FromArgb(80, Color.LightCoral),
                                90F))
                {
                    PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(g, br, rect, 5);
                }
                //We draw IRR description

                using (Font irrDescriptionFont = new Font("Tahoma", 8, FontStyle.Bold))
                {
                    g.DrawString(Resources.irr, irrDescriptionFont, Brushes.Black, new PointF(InternalRectangle.Location.X + 35, InternalRectangle.Location.Y));
                }

                // _irr must hold at least three entries before painting. Its order is the reverse
                // of the curves: index 2 is best, 1 probable and 0 worst. A value of -1 is shown
                // as "N/A".
                using (Font irrFont = new Font("Tahoma", 7))
                {
                    //We draw three curves values.
                    g.DrawString(Resources.best + (_irr[2].Value != -1 ? (_irr[2].Value * 100).ToString("F") + "%" : "N/A"),
                                 irrFont,
                                 Brushes.Black,
                                 new Point(InternalRectangle.Location.X + paddingHorizontal, InternalRectangle.Location.Y + 15));


                    g.DrawString(Resources.probable + (_irr[1].Value != -1 ? (_irr[1].Value * 100).ToString("F") + "%" : "N/A"),
                                 irrFont,
                                 Brushes.Black,
                                 new Point(InternalRectangle.Location.X + paddingHorizontal, InternalRectangle.Location.Y + 25));


                    g.DrawString(Resources.worst + (_irr[0].Value != -1 ? (_irr[0].Value * 100).ToString("F") + "%" : "N/A"),
                                 irrFont,
                                 Brushes.Black,
                                 new Point(InternalRectangle.Location.X + paddingHorizontal, InternalRectangle.Location.Y + 35));
                }

                //draw gradients
                if (paths.Count > 0 && paths[0].PointCount > 0)
                {
                    //Add border for first gradient graphic Path
                    PointF lastFirstPoint = new PointF(paths[0].PathPoints[paths[0].PointCount - 1].X,
                                      InternalRectangle.Bottom);
                    // These translucent fills are painted after the lines and labels, so they tint
                    // over them. This one shades the area under the first curve down to the bottom
                    // edge.
                    using (Brush whiteBrush = new LinearGradientBrush(InternalRectangle,
                                              Color.FromArgb(100, Color.White),
                                              Color.FromArgb(100, Color.LightBlue),
                                              90F))
                    {
                        GraphicsPath aux = new GraphicsPath();
                        aux.AddPath(paths[0], true);
                        // These three lines close the first curve into a polygon: down to the
                        // bottom at its last X, left to the bottom-left corner, then back up to
                        // its first point.
                        aux.AddLine(aux.PathPoints[aux.PointCount - 1], lastFirstPoint);
                        aux.AddLine(lastFirstPoint, new PointF(InternalRectangle.Left, InternalRectangle.Bottom));
                        aux.AddLine(new PointF(InternalRectangle.Left, InternalRectangle.Bottom), aux.PathPoints[0]);
                        Region r = new Region(aux);
                        g.FillRegion(whiteBrush, r);
                    }

                    //Draw gradient between curves.
                    for (int i = 0; i < paths.Count - 1; i++)
                    {
                        // Each band lies between curve i and curve i+1, so the shading depends on
                        // the order in which curves were added.
                        Region r = DrawGradientBetweenPaths(g, (paths[i]), (paths[i + 1]), 100);
                    }


                    //Add border for last gradient graphic Path

                    using (Brush grayBrush = new LinearGradientBrush(InternalRectangle,
                                             Color.FromArgb(100, Color.Gray),
                                             Color.FromArgb(100, Color.LightGray),
                                             90F))
                    {
                        GraphicsPath aux = new GraphicsPath();
                        aux.AddPath(paths[paths.Count - 1], true);
                        // This reuses the bottom point at the first curve's last X, so the last
                        // curve is closed at the same right edge.
                        aux.AddLine(paths[paths.Count - 1].PathPoints[paths[paths.Count - 1].PointCount - 1], lastFirstPoint);
                        aux.AddLine(lastFirstPoint, new PointF(InternalRectangle.Left, InternalRectangle.Bottom));
                        aux.AddLine(new PointF(InternalRectangle.Left, InternalRectangle.Bottom), paths[paths.Count - 1].PathPoints[0]);
                        Region r = new Region(aux);
                        Region fullRegion = new Region(InternalRectangle);
                        // The fill covers the rectangle minus the area under the last curve.
                        fullRegion.Exclude(r);
                        g.FillRegion(grayBrush, fullRegion);
                    }
                }
            }
        }

        /// <summary>
        /// Draw Gradient between paths.
        /// </summary>
        /// <param name="g">Incoming Graphic object.</param>
        /// <param name="p1">First path.</param>
        /// <param name="p2">Second path.</param>
        /// <param name="transparency">Transparency of the Gradient.</param>
        /// <returns>The Region computed to draw.</returns>
        private Region DrawGradientBetweenPaths(Graphics g, GraphicsPath p1, GraphicsPath p2, int transparency)
        {

            GraphicsPath inversePath = new GraphicsPath();
            inversePath.AddPath(p1, true);
            // Reversing p1 lets the outline run forward along p2 and back along p1, which closes
            // the band between them into a single polygon.
            inversePath.Reverse();

            GraphicsPath gp = new GraphicsPath();
            gp.AddPath(p2, true);
            // This joins the end of p2 to the end of p1 so the band has no gap on its right side.
            gp.AddLine(gp.PathPoints[gp.PointCount - 1],
                                      inversePath.PathPoints[0]);
            gp.AddPath(inversePath, true);
            Region r = new Region(gp);
            using (Brush linearGradientBrush = new LinearGradientBrush(InternalRectangle,
                                               Color.FromArgb(transparency, Color.Blue),
                                               Color.FromArgb(transparency, Color.LightBlue),
                                               90F))
            {
                g.FillRegion(linearGradientBrush, r);
            }
            return r;
        }

        /// <summary>
        /// The list is stored by reference and must be set before the control paints.
        /// </summary>
        internal void AddIRRInformation(List<KeyValuePair<int,double>> list)
        {
            _irr = list;
        }
    }
}
