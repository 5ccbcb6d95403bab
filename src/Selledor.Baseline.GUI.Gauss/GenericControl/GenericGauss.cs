/*
 * Draws a list of function curves inside a pixel rectangle and turns mouse clicks, double-clicks
 * and hovers into events tied to the curve under the pointer. The curves are built as
 * GraphicsPaths by MultiFunctionDrawer.DrawFunctions from the function list, the drawing rectangle
 * and four bounds. They are rebuilt only when DrawingRectangle is set or SetBounds is called with
 * reGenerateCurve true, so edits to Functions show after one of those calls. The path at index i
 * belongs to the function at index i, and hit testing and selection rely on that pairing. When
 * painting, the selected curve is drawn thicker, the area under it is shaded blue and the rest of
 * the rectangle gray.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Selledor.Utils;
using System.Threading;
using System.Drawing.Drawing2D;
using gui = Selledor.Baseline.GUI.Common;

namespace Selledor.Baseline.GUI.Gauss.GenericControl
{
    public class GenericGauss : gui::GenericBaselineGraphicControl
    {
        #region Event definitions
        /// <summary>
        /// Raised for single clicks (CurveHit) and double clicks (CurveDoubleClick) with the mouse
        /// arguments and the function whose widened path contains the pointer.
        /// </summary>
        public delegate void CurveHitEventHandler(MouseEventArgs e, gui::FunctionDefinition.IFunctionDefinition curve);
        /// <summary>
        /// Raised when the pointer rests over a curve, with the last position stored by
        /// OnMouseMove.
        /// </summary>
        public delegate void CurveHoverEventHandler(gui::FunctionDefinition.IFunctionDefinition curve, Point mouseLocation);
        /// <summary>
        /// Raised when a click or double-click lands on no curve; carries the control itself rather
        /// than a function.
        /// </summary>
        public delegate void NothingHitEventHandler(GenericGauss gauss, MouseEventArgs e);
        #endregion
        
        #region Atributes
        /// <summary>
        /// These four bounds are passed unchanged to DrawFunctions as left, right, top and bottom
        /// whenever the paths are rebuilt.
        /// </summary>
        private double _topBound;
        private double _bottomBound;
        private double _leftBound;
        private double _rightBound;

        /// <summary>
        /// Painting is skipped while its width or height is zero, which is the case for the default
        /// empty rectangle.
        /// </summary>
        private Rectangle _drawingRectangle = new Rectangle();
        /// <summary>
        /// Index order must match _curves, since SearchCurve and _selectedCurve use one index for
        /// both lists.
        /// </summary>
        private List<gui::FunctionDefinition.IFunctionDefinition> _functions = new List<gui::FunctionDefinition.IFunctionDefinition>();

        /// <summary>
        /// Built paths, one per function; null until DrawingRectangle is set or SetBounds
        /// regenerates.
        /// </summary>
        private List<GraphicsPath> _curves;

        /// <summary>
        /// Held for the whole of DrawDefinitiveControl.
        /// </summary>
        private object thisLock = new object();
        /// <summary>
        /// OnMouseHover gets no location in its arguments, so the position recorded on each mouse
        /// move is used instead.
        /// </summary>
        private Point _mousePos;
        /// <summary>
        /// Used by both pens; the width 1.0f and black passed to DrawFunctions do not set how
        /// curves appear on screen.
        /// </summary>
        private Color _curveColor = Color.FromArgb(120, 120, 120);
        /// <summary>
        /// The selected curve is drawn one pixel wider than this.
        /// </summary>
        private int _curveWidth = 1;

        /// <summary>
        /// The watermark text is drawn only while a curve is selected, because it sits inside the
        /// filledRegion branch.
        /// </summary>
        private bool _zoomMode = false;

        /// <summary>
        /// Index into _curves and _functions, or -1 when nothing is selected.
        /// </summary>
        private int _selectedCurve = -1;

        private System.ComponentModel.IContainer components;
        #endregion

        #region constructor & destructor
        /// <summary>
        /// The style flags make all painting happen in WM_PAINT into an off-screen buffer, which
        /// avoids flicker when the paths are redrawn.
        /// </summary>
        public GenericGauss()
        {
            DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// With reGenerateCurve false only the bounds are stored, which lets a caller set bounds
        /// and then the DrawingRectangle without building the paths twice.
        /// </summary>
        public void SetBounds(double top, double bottom, double left, double right, bool reGenerateCurve)
        {
            _topBound = top;
            _bottomBound = bottom;

            _leftBound = left;
            _rightBound = right;

            if (reGenerateCurve)
            {
                _curves = gui::MultiFunctionDrawer.DrawFunctions(_functions, Color.Black, _drawingRectangle, 1.0f,
                    _leftBound, _rightBound, _topBound, _bottomBound);
            }
        }

        public int CurveWidth
        {
            get { return _curveWidth; }
            set { _curveWidth = value; }
        }

        public bool ZoomMode
        {
            get { return _zoomMode; }
            set
            {
                _zoomMode = value;
            }
        }

        public Color CurveColor
        {
            get { return _curveColor; }
            set { _curveColor = value; }
        }

        /// <summary>
        /// Setting this always rebuilds the paths with the bounds stored at that moment.
        /// </summary>
        public Rectangle DrawingRectangle
        {
            get { return _drawingRectangle; }
            set
            {
                _drawingRectangle = value;
                _curves = gui::MultiFunctionDrawer.DrawFunctions(_functions, Color.Black,
                    _drawingRectangle, 1.0f, _leftBound, _rightBound, _topBound, _bottomBound);
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid. The live list is returned, and adding to it
        /// does not rebuild the paths.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public List<gui::FunctionDefinition.IFunctionDefinition> Functions
        {
            get { return _functions; }
        }

        /// <summary>
        /// True when at least one path was built by the last regeneration.
        /// </summary>
        public bool HasSomethingToShow()
        {
            return _curves.Count > 0;            
        }    

        protected override void DrawDefinitiveControl(Graphics g)
        {
            lock (thisLock)
            {
                if (_drawingRectangle.Height > 0 && _drawingRectangle.Width > 0)
                {
                    // Saved so the clip narrowed below can be put back after the curves are drawn.
                    Region originalClip = g.Clip;
                    if (_functions != null)
                    {
                        if (_curves.Count > 0)
                        {
                            // Widening the clip by one pixel on each side keeps lines lying on the
                            // rectangle's edges visible; a 100x50 rectangle at (10,10) clips to
                            // 102x52 at (9,9).
                            Rectangle tempRect = _drawingRectangle;
                            tempRect.Inflate(1, 1);
                            g.Clip = new Region(tempRect);
                            Pen selectedPen = new Pen(_curveColor, _curveWidth + 1);
                            try
                            {
                                Pen normalPen = new Pen(_curveColor, _curveWidth);
                                try
                                {
                                    Region filledRegion = null;
                                    for (int i = 0; i < _curves.Count; i++)
                                    {
                                        // A clone is drawn so that the closing lines added for the
                                        // selected curve never change the stored path.
                                        GraphicsPath gp = (GraphicsPath)_curves[i].Clone();
                                        if (i != _selectedCurve)
                                        {
                                            g.DrawPath(normalPen, gp);
                                        }
                                        else
                                        {
                                            g.DrawPath(selectedPen, gp);
                                            // For the selected curve with more than two points,
                                            // the path is closed down to the rectangle's bottom
                                            // edge, along to its left edge and back up to the
                                            // first point. For example, a curve from (10,40) to
                                            // (90,30) in a rectangle with bottom 100 and left 10
                                            // gains the lines (90,30)-(90,100)-(10,100)-(10,40).
                                            if (gp.PointCount > 2)
                                            {
                                                PointF floor = new PointF(gp.PathPoints[gp.PointCount - 1].X, _drawingRectangle.Bottom);
                                                gp.AddLine(gp.PathPoints[gp.PointCount - 1], floor);
                                                gp.AddLine(floor, new PointF(_drawingRectangle.Left, _drawingRectangle.Bottom));
                                                gp.AddLine(new PointF(_drawingRectangle.Left, _drawingRectangle.Bottom), gp.PathPoints[0]);
                                                // Only the selected index reaches this line, so at
                                                // most one region is built per paint.
                                                filledRegion = new Region(gp);
                                            }
                                        }
                                    }

                                    if (filledRegion != null)
                                    {
                                        // The watermark is drawn before the fills, so the
                                        // translucent blue and gray lie over it.
                                        if (_zoomMode)
                                        {
                                            StringFormat sFormat = new StringFormat();
                                            sFormat.Alignment = StringAlignment.Center;
                                            sFormat.LineAlignment = StringAlignment.Center;
                                            using (Font font = new Font("Tahoma", 72))
                                            using (Brush brush = new SolidBrush(Color.FromArgb(15, Color.Black)))
                                            {
                                                g.DrawString("Zoom Mode", font, brush, _drawingRectangle, sFormat);
                                            }
                                        }
                                        // A vertical gradient (angle 90) with alpha 100, so the
                                        // curves and text beneath stay visible.
                                        Brush blueBrush = new LinearGradientBrush(_drawingRectangle, Color.FromArgb(100, Color.Blue), Color.FromArgb(100, Color.LightBlue), 90);
                                        try
                                        {
                                            g.FillRegion(blueBrush, filledRegion);
                                        }
                                        finally
                                        {
                                            blueBrush.Dispose();
                                        }

                                        Brush grayBrush = new LinearGradientBrush(_drawingRectangle, Color.FromArgb(100, Color.Gray), Color.FromArgb(100, Color.LightGray), 90);
                                        try
                                        {
                                            // Gray covers the rectangle minus the blue area, so
                                            // the two fills do not overlap.
                                            Region r = new Region(_drawingRectangle);
                                            r.Exclude(filledRegion);
                                            g.FillRegion(grayBrush, r);
                                        }
                                        finally
                                        {
                                            grayBrush.Dispose();
                                        }
                                    }
                                }
                                finally
                                {
                                    normalPen.Dispose();
                                }
                            }
                            finally
                            {
                                selectedPen.Dispose();
                            }

                            g.Clip = originalClip;
                        }
                        else
                        {
                            // With functions present but no built paths, the base class's
                            // placeholder drawing is used instead.
                            DrawNoVariance(g);
                        }
                    }
                }
            }
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Each path is cloned and widened with a 10-pixel pen, so points within about 5 pixels of
        /// a line count as hits. The first match in list order wins. The result is the function and
        /// its index, or (null, -1) when nothing matches.
        /// </summary>
        protected virtual Pair<gui::FunctionDefinition.IFunctionDefinition, int> SearchCurve(Point location)
        {
            using (Pen enormousPen = new Pen(Brushes.Black, 10))
            {
                //searches for the curve under mouse cursor
                for (int i = 0; i < _curves.Count; i++)
                {
                    GraphicsPath gp = (GraphicsPath)_curves[i].Clone();
                    gp.Widen(enormousPen);
                    if (gp.IsVisible(location))
                    {
                        return new Pair<gui::FunctionDefinition.IFunctionDefinition, int>(_functions[i], i);
                    }
                }
            }
            return new Pair<gui::FunctionDefinition.IFunctionDefinition, int>(null, -1);            
        }

        public void SelectCurve(gui::FunctionDefinition.IFunctionDefinition function)
        {
            // Selects without raising CurveHit but still repaints.
            SelectCurve(function, false);
        }

        /// <summary>
        /// The selection is reset first and matched by reference, so a function not in the list, or
        /// null, leaves no selection. When throwEvent is true, CurveHit is still raised, using
        /// synthetic left-button arguments at (0,0) with a click count of 1.
        /// </summary>
        public void SelectCurve(gui::FunctionDefinition.IFunctionDefinition function, bool throwEvent, bool invalidate)
        {
            _selectedCurve = -1; //refreshes selected curve
            for (int i = 0; i < _functions.Count; i++)
            {
                if (_functions[i] == function)
                {
                    _selectedCurve = i;
                    break;
                }
            }

            if (throwEvent)
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                this.OnCurveHit(e, function);
            }
            if (invalidate)
            {
                // Repaint is requested through the shared helper rather than Invalidate directly.
                gui::InvokeMethods.ForceInvalidate(this);
            }
        }
        /// <summary>
        /// Raises CurveHit only if asked to, and always repaints.
        /// </summary>
        public void SelectCurve(gui::FunctionDefinition.IFunctionDefinition function, bool throwEvent)
        {
            SelectCurve(function, throwEvent, true);
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// A double click on a curve raises CurveDoubleClick; otherwise it raises
        /// NothingDoubleClick.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Pair<gui::FunctionDefinition.IFunctionDefinition, int> searchResult = SearchCurve(e.Location);

            if (searchResult.A != null)
            {
                OnCurveDoubleClick(e, searchResult.A);
            }
            else
            {
                OnNothingDoubleClick(e);
            }
        }

        /// <summary>
        /// A click only reports the hit; it does not change _selectedCurve, so handlers call
        /// SelectCurve if they want the curve highlighted.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Pair<gui::FunctionDefinition.IFunctionDefinition, int> searchResult = SearchCurve(e.Location);

            if (searchResult.A != null)
            {
                OnCurveHit(e, searchResult.A);
            }
            else
            {
                OnNothingHit(e);
            }
        }

        private void SelecteCurveAnimation(GraphicsPath graphicsPath)
        {
            GraphicsPath gp = (GraphicsPath)graphicsPath.Clone();
            int vueltas = 16;
            double anguloBase = 180 / vueltas;
            Matrix mtx = new Matrix();
            mtx.RotateAt((float)anguloBase, new PointF(_drawingRectangle.Left + (_drawingRectangle.Width / 2), _drawingRectangle.Top + _drawingRectangle.Height / 2));
            Graphics g = CreateGraphics();
            g.Clip = new Region(_drawingRectangle);
            Bitmap background = new Bitmap(_drawingRectangle.Width, _drawingRectangle.Height);

            for (int i = 0; i < vueltas; i++)
            {
                DrawControl(Graphics.FromImage(background));
                g.DrawPath(Pens.Black, gp);
                Thread.Sleep(20);
                g.DrawImage(background, new Rectangle(0, 0, _drawingRectangle.Width, _drawingRectangle.Height), 0, 0, _drawingRectangle.Width, _drawingRectangle.Height, GraphicsUnit.Pixel);
                gp.Transform(mtx);
            }
        }

        private void DrawReversiblePath(GraphicsPath path)
        {
            for (int i = 0; i < path.PointCount - 1; i++)
            {
                System.Drawing.Point actual = System.Drawing.Point.Round(path.PathPoints[i]);
                System.Drawing.Point siguiente = System.Drawing.Point.Round(path.PathPoints[i + 1]);
                ControlPaint.DrawReversibleLine(actual, siguiente, Color.Black);
            }
        }

        /// <summary>
        /// Checks the position stored by OnMouseMove, since the hover arguments hold no location.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            gui::FunctionDefinition.IFunctionDefinition function = SearchCurve(_mousePos).A;
            if(function != null)
            {
                OnCurveHover(function, _mousePos);
            }
            // Resetting the hover tracking lets another MouseHover fire after the pointer rests
            // again; otherwise Windows Forms raises it only once per entry into the control.
            ResetMouse();
        }

        public void ResetMouse()
        {
            ResetMouseEventArgs();
        }

        /// <summary>
        /// Stored for the next hover check; nothing is repainted here.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _mousePos = e.Location;
        }
        #endregion  

        #region Events
        public event CurveHitEventHandler CurveHit;
        public event CurveHoverEventHandler CurveHover;
        public event NothingHitEventHandler NothingHit;

        public event CurveHitEventHandler CurveDoubleClick;
        public event NothingHitEventHandler NothingDoubleClick;
        
        /// <summary>
        /// Each raiser below is protected virtual so a derived control can intercept it. The null
        /// check skips the call when no handler is attached.
        /// </summary>
        protected virtual void OnNothingDoubleClick(MouseEventArgs e)
        {
            if(NothingDoubleClick != null)
            {
                NothingDoubleClick(this, e);
            }
        }

        protected virtual void OnCurveDoubleClick(MouseEventArgs e, gui::FunctionDefinition.IFunctionDefinition curve)
        {
            if (CurveDoubleClick != null)
            {
                CurveDoubleClick(e, curve);
            }
        }

        protected virtual void OnNothingHit(MouseEventArgs e)
        {
            if (NothingHit != null)
            {
                NothingHit(this, e);
            }
        }

        protected virtual void OnCurveHover(gui::FunctionDefinition.IFunctionDefinition curve, Point mouseLocation)
        {
            if (CurveHover != null)
            {
                CurveHover(curve, mouseLocation);
            }
        }

        protected virtual void OnCurveHit(MouseEventArgs e, gui::FunctionDefinition.IFunctionDefinition curve)
        {
            if (CurveHit != null)
            {
                CurveHit(e, curve);
            }
        }        

        #endregion
        
        #region IDisposable
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only on explicit disposal is the designer container released; the base class always
            // runs afterwards.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            // 
            // GenericGauss
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
