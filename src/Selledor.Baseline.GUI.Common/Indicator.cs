/*
 * Keeps a pair of linked markers on a graphic control, one on the horizontal axis and one on the
 * vertical axis, and paints dashed crosshair lines and value labels where they meet. Values pass
 * between the markers through the provider: setting or dragging the horizontal marker asks it for
 * a Y from the X, and the vertical marker asks for an X from the Y, with the same opaque parameter
 * passed on each call. Assigning Control adds both marker controls to it and hooks its PostPaint,
 * so DrawControl runs after the control's own painting. Both markers share one drag flag and press
 * point, and their delete and move requests are raised again as this component's own events.
 * Nothing is painted until a value handler is set, and value changes do nothing while no provider
 * is set.
 */
using System;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using System.Drawing;
using Selledor.Baseline.GUI.Common.Indicators;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{     
    /// <summary>
    /// Creates both marker controls once in the constructor and keeps them for its whole life;
    /// RemoveCurrentIndicator(true) is the only place they are disposed.
    /// </summary>
    public class Indicator : System.ComponentModel.Component
    {
        #region Events
        /// <summary>
        /// Marker along the horizontal axis; its Value is the X side of the pair.
        /// </summary>
        private Selledor.Baseline.GUI.Common.Indicators.LittleTriangle _bottomTriangle;
        /// <summary>
        /// Marker along the vertical axis; its Value is the Y side, which SetLeftValue rounds and
        /// clamps to the provider's first and last vertical values.
        /// </summary>
        private LittleTriangle _leftTriangle;
        private GenericBaselineGraphicControl _control;
        private IIndicatorProvider _provider;
        private Rectangle _globalRectangle;
        /// <summary>
        /// The MouseDown and MouseUp handlers read these flags; while one is false, pressing that
        /// marker never starts a drag.
        /// </summary>
        private bool _verticallyScrollable = true;
        private bool _horizontallyScrollable = true;
        /// <summary>
        /// Both markers share this flag: a press on either sets it, and either MouseMove handler
        /// acts while it is set. The left marker clears it on release only while vertical scrolling
        /// is on, and the bottom marker only while horizontal scrolling is on.
        /// </summary>
        private bool _mouseDown = false;
        /// <summary>
        /// Press location in the pressed marker's own coordinates; MouseMove adds the offset from
        /// it to the marker's current position.
        /// </summary>
        private Point _ptDown;
        private bool _visible = true;
        private Color _lineColor = Color.DarkGray;
        private float _lineWidth = 1;

        /// <summary>
        /// Formats the horizontal value for the bottom label; DrawControl paints nothing at all
        /// while this is null.
        /// </summary>
        private IValueHandler _valueHandler;
        private bool _verticalIsPercentage = false;
        /// <summary>
        /// When true, horizontal drags are routed through the vertical value: X maps to Y, Y is
        /// rounded and clamped, and X is recomputed from it. It also decides which marker keeps its
        /// value in UpdateIndicatorFunction.
        /// </summary>
        private bool _verticalHasControl = false;
        /// <summary>
        /// Used for the percentage label and, in a bold copy, for the value label.
        /// </summary>
        private Font _textFont = new Font("Tahoma", 8, FontStyle.Regular);
        private bool _drawLeftLine = true;
        private bool _drawBottomLine = true;

        private Boolean _drawIntersectionBalloon = false;

        private IndicatorPosition _bottomTrianglePosition;
        private IndicatorPosition _leftTrianglePosition;
        /// <summary>
        /// Taken from the ruler and shared with both markers; its Screen rectangle is the drag area
        /// used to map pixels to values.
        /// </summary>
        Selledor.Baseline.GUI.Common.Ruler.ValueScreenConversor _conversor;

        public Indicator(RulerComponent ruler)
            : this(ruler, null)
        {
        }

        /// <summary>
        /// The parameter is stored and handed unchanged to every provider call. No provider exists
        /// yet, so the closing UpdateIndicatorFunction call changes nothing; the provider and
        /// Control are assigned afterwards.
        /// </summary>
        public Indicator(RulerComponent ruler, Object param)
        {
            _conversor = ruler.Conversor;
            _bottomTriangle = new LittleTriangle(TypeOfTriangle.Horizontal, _conversor);
            _leftTriangle = new LittleTriangle(TypeOfTriangle.Vertical, _conversor);
            _bottomTriangle.MouseMove += new MouseEventHandler(_bottomTriangle_MouseMove);
            _bottomTriangle.MouseDown += new MouseEventHandler(_bottomTriangle_MouseDown);
            _bottomTriangle.MouseUp += new MouseEventHandler(_bottomTriangle_MouseUp);
            _bottomTriangle.DeleteRequested += new LittleTriangle.OnDeleteRequestedEventHandler(_bottomTriangle_DeleteRequested);
            // Both markers send move requests to one handler, so MoveIndicator does not tell which
            // marker asked.
            _bottomTriangle.MoveRequested += new LittleTriangle.OnMoveRequestedEventHandler(_triangle_MoveRequested);
            _leftTriangle.MouseDown += new MouseEventHandler(_leftTriangle_MouseDown);
            _leftTriangle.MouseMove += new MouseEventHandler(_leftTriangle_MouseMove);
            _leftTriangle.MouseUp += new MouseEventHandler(_leftTriangle_MouseUp);
            _leftTriangle.DeleteRequested += new LittleTriangle.OnDeleteRequestedEventHandler(_leftTriangle_DeleteRequested);
            _leftTriangle.MoveRequested += new LittleTriangle.OnMoveRequestedEventHandler(_triangle_MoveRequested);
            _param = param;
            UpdateTrianglesFromRectangles();
            UpdateIndicatorFunction(true);
        }

        /// <summary>
        /// Also shows or hides the vertical marker itself, and DrawControl skips the percentage
        /// label while this is false.
        /// </summary>
        public Boolean DrawLeftLine
        {
            get { return _drawLeftLine; }
            set
            {
                _drawLeftLine = value;
                _leftTriangle.Visible = value;
            }
        }

        public Boolean DrawIntersectionBallon
        {
            get { return _drawIntersectionBalloon; }
            set
            {
                _drawIntersectionBalloon = value;
            }
        }

        /// <summary>
        /// Also shows or hides the horizontal marker; when false the value box is still painted,
        /// and only its text is skipped.
        /// </summary>
        public Boolean DrawBottomLine
        {
            get { return _drawBottomLine; }
            set
            {
                _drawBottomLine = value;
                _bottomTriangle.Visible = value;
            }
        }

        public Font TextFont
        {
            get { return _textFont; }
            set { _textFont = value; }
        }


        public float LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; }
        }

        /// <summary>
        /// Places a value label before its marker, after it, or at the crosshair intersection, or
        /// draws none (Disabled).
        /// </summary>
        public enum IndicatorPosition { Before, After,InDrawing, Disabled }

        /// <summary>
        /// Acts only on a real change: it hides or shows both markers, marshalled to their UI
        /// thread when needed, and repaints the host if one is attached. While this is false,
        /// DrawControl draws nothing.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value != _visible)
                {
                    _visible = value;
                    ForceControlVisible(_leftTriangle, value);
                    ForceControlVisible(_bottomTriangle, value);                  
                    if (_control != null)
                        InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        public Boolean VerticalHasControl
        {
            get { return _verticalHasControl; }
            set
            {
                _verticalHasControl = value;
            }
        }

        public Boolean VerticalIsPercentage
        {
            get { return _verticalIsPercentage; }
            set
            {
                _verticalIsPercentage = value;
                // A percentage is held as a fraction while the ruler's vertical axis is in percent.
                _leftTriangle.Scale = value ? 100 : 1;
            }
        }

        public IValueHandler ValueHandler
        {
            get { return _valueHandler; }
            set
            {
                _valueHandler = value;
            }
        }

        /// <summary>
        /// Setting goes through SetBottomValue, which also moves the vertical marker and repaints,
        /// but does nothing without a provider or when the value equals the current one.
        /// </summary>
        public double BottomIndicatorValue
        {
            get { return _bottomTriangle.Value; }
            set { SetBottomValue(value); }
        }

        /// <summary>
        /// Setting forces the position even for an equal rounded value and clamps it, but the host
        /// is not invalidated here.
        /// </summary>
        public double LeftIndicatorValue
        {
            get { return _leftTriangle.Value; }
            set { SetLeftValue( value,true,false); }
        }

        /// <summary>
        /// Chooses where DrawControl places the value label; setting it repaints the host if one is
        /// attached.
        /// </summary>
        public IndicatorPosition BottomTrianglePosition
        {
            get { return _bottomTrianglePosition; }
            set
            {
                _bottomTrianglePosition = value;
                if (_control != null)
                    InvokeMethods.ForceInvalidate(_control);
            }
        }

        public IndicatorPosition LeftTrianglePosition
        {
            get { return _leftTrianglePosition; }
            set
            {
                _leftTrianglePosition = value;
                if (_control != null)
                    InvokeMethods.ForceInvalidate(_control);
            }
        }

        /// <summary>
        /// False turns the vertical marker into a fixed diamond with the default cursor; true
        /// restores the triangle with a north-south resize cursor. MouseDown checks this flag, so a
        /// fixed marker cannot be dragged.
        /// </summary>
        public Boolean VerticallyScrollable
        {
            get { return _verticallyScrollable; }
            set
            {
                _verticallyScrollable = value;
                if (value == false)
                {
                    _leftTriangle.Shape = Shape.Diamond;
                    _leftTriangle.Cursor = Cursors.Default;
                    _leftTriangle.HandleMoveTo(true);
                }
                else
                {
                    _leftTriangle.Shape = Shape.Triangle;
                    _leftTriangle.Cursor = Cursors.SizeNS;
                    _leftTriangle.HandleMoveTo(false);
                }
            }
        }

        /// <summary>
        /// Passes the negated flag, matching the scrollable setters: allowing corresponds to
        /// HandleMoveTo(false).
        /// </summary>
        public void AllowHorizontalMoveTo(bool value)
        {
            _bottomTriangle.HandleMoveTo(!value);
        }

        public Boolean HorizontallyScrollable
        {
            get { return _horizontallyScrollable; }
            set
            {
                _horizontallyScrollable = value;
                if (value == false)
                {
                    _bottomTriangle.Shape = Shape.Diamond;
                    _bottomTriangle.Cursor = Cursors.Default;
                    _bottomTriangle.HandleMoveTo(true);
                }
                else
                {
                    _bottomTriangle.Shape = Shape.Triangle;
                    _bottomTriangle.Cursor = Cursors.SizeWE;
                    _bottomTriangle.HandleMoveTo(false);
                }
            }
        }

        /// <summary>
        /// A changed rectangle is passed on to both markers; an equal one is ignored.
        /// </summary>
        public Rectangle GlobalRectangle
        {
            get { return _globalRectangle; }
            set
            {
                if (_globalRectangle != value)
                {
                    _globalRectangle = value;
                    UpdateTrianglesFromRectangles();
                }
            }
        }

        /// <summary>
        /// Assigning a provider re-derives the dependent marker from the current values at once;
        /// InitializeProvider stores one without doing so.
        /// </summary>
        public IIndicatorProvider Provider
        {
            get { return _provider; }
            set
            {
                _provider = value;
                UpdateIndicatorFunction(true);
            }
        }

        /// <summary>
        /// UpdateIndicatorFunction(false) does nothing, so both markers keep their values until the
        /// next set or drag.
        /// </summary>
        public void InitializeProvider(IIndicatorProvider provider)
        {
            _provider = provider;
            UpdateIndicatorFunction(false);
        }

        /// <summary>
        /// Detaches from any previous control first, so the markers and the PostPaint handler are
        /// never attached to two controls or hooked twice. Layout is suspended while both markers
        /// are added, and the rectangle is passed to the markers even when the new control is null.
        /// </summary>
        public GenericBaselineGraphicControl Control
        {
            get { return _control; }
            set
            {
                RemoveCurrentIndicator(false);
                _control = value;
                if (_control != null)
                {
                    InvokeMethods.SuspendControlLayout(_control);
                    _control.PostPaint += new PaintEventHandler(_control_PostPaint);
                    InvokeMethods.AddControlToControl(_control, _bottomTriangle);
                    InvokeMethods.AddControlToControl(_control, _leftTriangle);
                }
                _bottomTriangle.GlobalRectangle = _globalRectangle;
                _leftTriangle.GlobalRectangle = _globalRectangle;
                if (_control != null)
                {
                    InvokeMethods.ResumeControlLayout(_control);                    
                }
            }
        }

        /// <summary>
        /// The control field still holds the control afterwards; with dispose true, both marker
        /// controls are disposed as well.
        /// </summary>
        public void RemoveCurrentIndicator(bool dispose)
        {
            if (_control != null)
            {
                InvokeMethods.SuspendControlLayout(_control);
                InvokeMethods.RemoveControlFromControl(_control, _bottomTriangle);
                InvokeMethods.RemoveControlFromControl(_control, _leftTriangle);
                // Removing with a fresh delegate works because delegates compare equal by target
                // and method.
                _control.PostPaint -= new PaintEventHandler(_control_PostPaint);
                InvokeMethods.ResumeControlLayout(_control);                
            }
            if (dispose)
            {
                InvokeMethods.DisposeControl(_bottomTriangle);
                InvokeMethods.DisposeControl(_leftTriangle);                
            }
        }

        /// <summary>
        /// With a provider and repositionWithOldValue true, the controlling marker writes its value
        /// back to itself so its Value setter runs again with the same number. The other marker is
        /// then derived from it: Y to X when the vertical marker controls, X to Y otherwise. With
        /// false, or with no provider, nothing changes.
        /// </summary>
        public void UpdateIndicatorFunction(bool repositionWithOldValue)
        {
            if (_provider != null)
            {
                if (repositionWithOldValue)
                {
                    if (_verticalHasControl)
                    {
                        _leftTriangle.Value = _leftTriangle.Value;
                        _bottomTriangle.Value = _provider.GetXFromY(_leftTriangle.Value, _param);
                    }
                    else
                    {
                        _bottomTriangle.Value = _bottomTriangle.Value;
                        _leftTriangle.Value = _provider.GetYFromX(_bottomTriangle.Value, _param);
                    }
                }
            }
        }

        private void UpdateTrianglesFromRectangles()
        {
            _bottomTriangle.GlobalRectangle = _globalRectangle;
            _leftTriangle.GlobalRectangle = _globalRectangle;
        }


        private void _leftTriangle_MouseUp(object sender, MouseEventArgs e)
        {
            if (_verticallyScrollable)
            {
                _mouseDown = false;
            }
        }

        /// <summary>
        /// Maps the dragged position to a value, with the top of the screen area at LastValue and
        /// the bottom at FirstValue. Example: with Screen.Top 10, height 200, marker height 10 and
        /// dragged Y 105, (105 − 5) / 200 = 0.5, so with First 0 and Last 1 the value is 0.5. Past
        /// either edge the provider's first or last vertical value is used instead.
        /// </summary>
        private void _leftTriangle_MouseMove(object sender, MouseEventArgs e)
        {
            Point ptTmp;
            Double percVal;
            Double curVal;

            ptTmp = new Point(_leftTriangle.Left, _leftTriangle.Top + (e.Y - _ptDown.Y));
            if (_mouseDown == true)
            {
                // The range is offset by half the marker height, so the marker's centre, not its
                // top, is kept between the screen area's edges.
                if ((ptTmp.Y <= (_conversor.Screen.Bottom - (_leftTriangle.Height / 2))) && (ptTmp.Y >= (_conversor.Screen.Top - (_leftTriangle.Height / 2))))
                {
                    percVal = (ptTmp.Y - (_conversor.Screen.Top - (_leftTriangle.Height / 2))) / (double)_conversor.Screen.Height;
                    curVal = _leftTriangle.LastValue - (percVal * (_leftTriangle.LastValue - _leftTriangle.FirstValue));
                    // With forcePosition false, a value that rounds to the current one is skipped,
                    // so drags smaller than one hundredth cause no repaint.
                    SetLeftValue(curVal,false,true);                    
                }
                else if (ptTmp.Y > (_conversor.Screen.Bottom - (_leftTriangle.Height / 2)))
                {
                    SetLeftValue(_provider.GetFirstVerticalValue(_param),false,true);
                }
                else if (ptTmp.Y < (_conversor.Screen.Top - (_leftTriangle.Height / 2)))
                {
                    SetLeftValue(_provider.GetLastVerticalValue(_param), false, true);
                }
            }
        }

        /// <summary>
        /// Only the left button starts a vertical drag.
        /// </summary>
        private void _leftTriangle_MouseDown(object sender, MouseEventArgs e)
        {
            if (_verticallyScrollable)
            {
                if (e.Button == MouseButtons.Left)
                {
                    _mouseDown = true;
                    _ptDown = e.Location;
                }
            }
        }

        private void _bottomTriangle_MouseUp(object sender, MouseEventArgs e)
        {
            if (_horizontallyScrollable)
            {
                _mouseDown = false;
            }
        }

        /// <summary>
        /// No button check here, so any mouse button starts a horizontal drag.
        /// </summary>
        private void _bottomTriangle_MouseDown(object sender, MouseEventArgs e)
        {
            if (_horizontallyScrollable)
            {
                _mouseDown = true;
                _ptDown = e.Location;
            }
        }

        /// <summary>
        /// Maps the dragged position from left to right onto FirstValue to LastValue. Example: with
        /// Screen.Left 0, width 400, marker width 10 and dragged X 195, (195 + 5) / 400 = 0.5, so
        /// with First 0 and Last 100 the value is 50.
        /// </summary>
        private void _bottomTriangle_MouseMove(object sender, MouseEventArgs e)
        {
            Point ptTmp;
            Double percVal;
            Double curVal;
            Double newYValue;

            ptTmp = new Point(_bottomTriangle.Left + (e.X - _ptDown.X), _bottomTriangle.Top);
            if (_mouseDown == true)
            {
                if ((ptTmp.X <= (_conversor.Screen.Right - (_bottomTriangle.Width / 2))) && (ptTmp.X >= (_conversor.Screen.Left - (_bottomTriangle.Width / 2))))
                {
                    percVal = (ptTmp.X - (_conversor.Screen.Left - (_bottomTriangle.Width / 2))) / (double)_conversor.Screen.Width;
                    curVal = (percVal * (_bottomTriangle.LastValue - _bottomTriangle.FirstValue)) + _bottomTriangle.FirstValue;
                    // When the vertical marker controls, the X only serves to find a Y.
                    // SetLeftValue then rounds and clamps that Y and places the horizontal marker
                    // at the provider's X for it, which may differ from the dragged X.
                    if (_verticalHasControl)
                    {
                        newYValue = _provider.GetYFromX(curVal, _param);
                        SetLeftValue(newYValue, false, true);                        
                    }
                    else
                    {
                        SetBottomValue(curVal);
                    }
                }
                else if (ptTmp.X > (_conversor.Screen.Right - (_bottomTriangle.Width / 2)))
                {
                    // Past the right edge the last horizontal value is used, and past the left
                    // edge the first one, going through Y first when the vertical marker controls.
                    if (_verticalHasControl)
                    {
                        newYValue = _provider.GetYFromX(_provider.GetLastHorizontalValue(_param), _param);
                        SetLeftValue(newYValue, false, true);                        
                    }
                    else
                    {
                        SetBottomValue(_provider.GetLastHorizontalValue(_param));
                    }
                }
                else if (ptTmp.X < (_conversor.Screen.Left - (_bottomTriangle.Width / 2)))
                {
                    if (_verticalHasControl)
                    {
                        newYValue = _provider.GetYFromX(_provider.GetFirstHorizontalValue(_param), _param);
                        SetLeftValue(newYValue, false, true);                        
                    }
                    else
                    {
                        SetBottomValue(_provider.GetFirstHorizontalValue(_param));
                    }
                }
            }
        }

        /// <summary>
        /// Skipped without a provider or for an exactly equal value; unlike SetLeftValue, neither
        /// value is rounded or clamped.
        /// </summary>
        private void SetBottomValue(Double value)
        {
            if (_provider != null)
            {
                if (value != _bottomTriangle.Value)
                {
                    _bottomTriangle.Value = value;
                    Double newY = _provider.GetYFromX(_bottomTriangle.Value, _param);
                    _leftTriangle.Value = newY;
                    InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        /// <summary>
        /// Rounds to two decimals with Math.Round's default round-half-to-even rule, computed in
        /// float: 0.125 gives 12.5, which rounds to 12, so the result is 0.12. Both sides of every
        /// comparison in SetLeftValue pass through this, so they are rounded alike.
        /// </summary>
        private static double RoundValue(double value)
        {
            return (int)Math.Round(value * 100) / (float)100;
        }

        /// <summary>
        /// Clamps to the rounded first and last vertical values: with a last value of 1.0, an input
        /// of 1.234 becomes 1.23 and then 1.0. forcePosition applies the value even when it rounds
        /// to the current one, and the horizontal marker always follows through GetXFromY.
        /// </summary>
        private void SetLeftValue(Double value, Boolean forcePosition, Boolean invalidate)
        {
            if (_provider != null)
            {
                double newValue = RoundValue(value);
                double oldValue = RoundValue(_leftTriangle.Value);
                if (forcePosition || (newValue != oldValue))
                {
                    if (newValue > RoundValue(_provider.GetLastVerticalValue(_param)))
                        newValue = RoundValue(_provider.GetLastVerticalValue(_param));
                    else if (newValue < RoundValue(_provider.GetFirstVerticalValue(_param)))
                        newValue = RoundValue(_provider.GetFirstVerticalValue(_param));
                    // The vertical value is stored rounded, so after any call here it has at most
                    // two decimals.
                    _leftTriangle.Value = newValue;
                    double newX = _provider.GetXFromY(newValue, _param);
                    _bottomTriangle.Value = newX;
                    if (invalidate)
                        InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        /// <summary>
        /// A delete request from either marker raises DeleteIndicator for the whole pair.
        /// </summary>
        private void _bottomTriangle_DeleteRequested()
        {
            OnDeleteIndicator();
        }

        private void _leftTriangle_DeleteRequested()
        {
            OnDeleteIndicator();
        }

        private void _triangle_MoveRequested()
        {
            OnMoveIndicator();
        }

        #endregion

        #region EventThrowings
        public delegate void OnDeleteIndicatorEventHandler(Indicator ind, EventArgs e);
        public event OnDeleteIndicatorEventHandler DeleteIndicator;

        /// <summary>
        /// Raised with this indicator as sender; does nothing when no listener is attached.
        /// </summary>
        public void OnDeleteIndicator()
        {
            if (DeleteIndicator != null)
                DeleteIndicator(this, EventArgs.Empty);
        }

        public delegate void OnMoveIndicatorEventHandler(Indicator ind, EventArgs e);
        public event OnMoveIndicatorEventHandler MoveIndicator;

        public void OnMoveIndicator()
        {
            if (MoveIndicator != null)
                MoveIndicator(this, EventArgs.Empty);
        }
        #endregion

        #region ControlAccess

        private delegate void SetControlVisibleCallBack(Control control, Boolean value);

        private void SetControlVisible(Control control, Boolean value)
        {
            control.Visible = value;
        }

        /// <summary>
        /// Off the UI thread the change is queued with BeginInvoke, so it may take effect after
        /// this method returns.
        /// </summary>
        private void ForceControlVisible(Control control, bool value)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(new SetControlVisibleCallBack(SetControlVisible), control, value);
            }
            else
            {
                control.Visible = value;
            }
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Runs after the host's own painting, so the crosshair is drawn over it.
        /// </summary>
        private void _control_PostPaint(object sender, PaintEventArgs e)
        {
            DrawControl(e.Graphics);
        }

        /// <summary>
        /// Draws nothing while hidden or without a value handler. The lines meet at the horizontal
        /// marker's X and the vertical marker's Y: the left line runs from the vertical marker to
        /// that point, and the bottom line from there to the horizontal marker.
        /// </summary>
        public void DrawControl(Graphics g)
        {
            if ((_visible == true) && (_valueHandler != null))
            {
                using (Pen p = new Pen(_lineColor, (Single)_lineWidth))
                {
                    p.DashStyle = DashStyle.Dash;
                    Point pTmp = _bottomTriangle.GetTrianglePoint();
                    Point pt = new Point(pTmp.X, _leftTriangle.GetTrianglePoint().Y);
                    if (_drawLeftLine) g.DrawLine(p, _leftTriangle.GetTrianglePoint(), pt);
                    if (_drawBottomLine) g.DrawLine(p, pt, _bottomTriangle.GetTrianglePoint());
                    //draw an elipse circle at the intersection position
                    if (_drawIntersectionBalloon)
                    {
                        // A 10 by 10 box centred on the meeting point across, and one pixel lower
                        // than centred up and down.
                        Rectangle r = new Rectangle(new Point(pt.X - 5, pt.Y - 4), new Size(10, 10));
                        using (LinearGradientBrush brush = new LinearGradientBrush(
                            r,
                            Color.FromArgb(90, Color.Red),
                            Color.FromArgb(90, Color.LightGray),
                            90f))
                        {
                            g.FillEllipse(brush, r);
                            g.DrawEllipse(Pens.Black, r);
                        }
                    }
                }
                // A fraction is shown with the percent format, so 0.256 becomes 25.6%; otherwise
                // the value is taken as already in percent and a sign is appended, so 25.6 becomes
                // 25.6%. Both use the current culture's decimal separator.
                String strPerc;
                if (_verticalIsPercentage)
                    strPerc = (_leftTriangle.Value).ToString("0.0%");
                else
                    strPerc = (_leftTriangle.Value).ToString("0.0") + "%";
                SizeF szePerc = g.MeasureString(strPerc, _control.Font);
                PointF posPerc = new PointF();
                // With Disabled the position stays at the origin; the label is not drawn then, but
                // the origin still feeds the overlap check below.
                switch (_leftTrianglePosition)
                {
                    case IndicatorPosition.Before:
                        posPerc = new PointF(_leftTriangle.Left - szePerc.Width - 3, _leftTriangle.Top);
                        break;
                    case IndicatorPosition.After:
                        posPerc = new PointF(_leftTriangle.Right + 2, _leftTriangle.GetTrianglePoint().Y - szePerc.Height);
                        break;
                    case IndicatorPosition.InDrawing:
                        posPerc = new PointF(_bottomTriangle.Left - (szePerc.Width / 2), _leftTriangle.GetTrianglePoint().Y -szePerc.Height);
                        break;
                }
                using (Font f = new Font(_textFont, FontStyle.Bold))
                {
                    // An infinite value is not loaded, so the handler keeps and shows whatever it
                    // held before.
                    if (_bottomTriangle.Value != double.PositiveInfinity && _bottomTriangle.Value != double.NegativeInfinity)
                    {
                        _valueHandler.LoadValue(_bottomTriangle.Value);
                    }
                    String strValue = _valueHandler.ConvertToLargestString();
                    SizeF sizeValue = g.MeasureString(strValue, f);
                    PointF posValue = new PointF(0f, 0f);
                    switch (_bottomTrianglePosition)
                    {
                        case IndicatorPosition.Before:
                            posValue = new PointF(_bottomTriangle.Left + ((_bottomTriangle.Width / 2) - (sizeValue.Width / 2)), _bottomTriangle.Bottom + 3);
                            break;
                        case IndicatorPosition.After:
                            posValue = new PointF(_bottomTriangle.Left + ((_bottomTriangle.Width / 2) - (sizeValue.Width / 2)), _bottomTriangle.Top - 3 - sizeValue.Height);
                            break;
                        case IndicatorPosition.InDrawing:
                            posValue = new PointF(_bottomTriangle.Left - ((sizeValue.Width / 2)), _leftTriangle.Top - (sizeValue.Height / 2));
                            break;
                    }
                    // Keeps the value label at least 5 pixels right of where the percentage label
                    // ends: a label at X 20 that is 40 wide puts the value label at X 65 or more.
                    if (posValue.X < (posPerc.X + szePerc.Width + 5))
                        posValue.X = posPerc.X + szePerc.Width + 5;
                    // The box starts one pixel above the text and is widened by 2 pixels on each
                    // side before its rounded outline is drawn.
                    PointF ptInflate = new PointF(posValue.X, posValue.Y - 1);
                    RectangleF rectangleCanvass = new RectangleF(ptInflate, sizeValue);
                    // A disabled triangle draws no value label.
                    if (_drawLeftLine && _leftTrianglePosition != IndicatorPosition.Disabled) g.DrawString(strPerc, _textFont, Brushes.Black, posPerc);
                    // Returning here skips the box and the value text; the using block still
                    // disposes the bold font.
                    if (_bottomTrianglePosition == IndicatorPosition.Disabled) return;
                    rectangleCanvass.Inflate(2, 0);
                    g.DrawPath(Pens.Gray, SelleDor.Baseline.GUI.Common.PaintHelper.GetRoundedRectangle(Rectangle.Round(rectangleCanvass), 3));
                    // The fill sits one pixel inside the outline on the left and right and ends
                    // one pixel short at the bottom.
                    RectangleF fillRectangle = new RectangleF(
                        new PointF(rectangleCanvass.Left + 1, rectangleCanvass.Y),
                        new SizeF(rectangleCanvass.Width - 2, rectangleCanvass.Height - 1));
                    using (LinearGradientBrush brush = new LinearGradientBrush(
                        Rectangle.Round(fillRectangle),
                        Color.FromArgb(150, Color.White),
                        Color.FromArgb(150, Color.LightSteelBlue),
                        90f
                        ))
                    {
                        g.FillRectangle(brush, fillRectangle);
                    }
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(200, 0, 0, 0)))
                    {
                        // The box is painted even when the bottom line is off; only the text
                        // depends on it.
                        if (_drawBottomLine) g.DrawString(strValue, f, brush, posValue);
                    }
                }
            }
        }

        #endregion

        #region Logic

        /// <summary>
        /// Opaque argument from the constructor, passed unchanged to every provider call.
        /// </summary>
        private Object _param;

        /// <summary>
        /// Moves the vertical marker to the provider's first vertical value and repaints; a
        /// provider has to be set before this is called.
        /// </summary>
        public void InitializeToFirstValue()
        {
            SetLeftValue(_provider.GetFirstVerticalValue(_param), true, true);
        }

        /// <summary>
        /// Asks both markers to refresh their menu text.
        /// </summary>
        public void SetLanguage(int lang)
        {
            _bottomTriangle.UpdateMenuString();
            _leftTriangle.UpdateMenuString();
        }

        /// <summary>
        /// Switches any existing context menu on either marker to the Professional renderer; a
        /// marker without a menu is skipped.
        /// </summary>
        public void DefineEEMenus()
        {
                if (_bottomTriangle != null && _bottomTriangle.ContextMenuStrip != null)
                {
                    _bottomTriangle.ContextMenuStrip.RenderMode = ToolStripRenderMode.Professional;
                }
                if (_leftTriangle != null && _leftTriangle.ContextMenuStrip != null)
                {
                    _leftTriangle.ContextMenuStrip.RenderMode = ToolStripRenderMode.Professional;
                }
        }

        #endregion
    }
}
