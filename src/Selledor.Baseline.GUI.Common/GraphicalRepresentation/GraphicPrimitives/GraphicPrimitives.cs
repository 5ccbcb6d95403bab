using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives
{
    /// <summary>
    /// A GraphicPrimitve that allow you to draw a rectangle that can have rounded corners,
    /// in that case, you have to speciy the corner radius
    /// </summary>
    public class GFillableRectangle : FillableGraphicPrimitive, IClickable, IValidableGraphicPrimitive, ISelectable
    {
        /// <summary>
        /// Specify if the rectangle will be drawn with a border or not
        /// </summary>
        protected bool _drawBorder = true;


        /// <summary>
        /// Returns or sets if the rectagle will be drawn with a border or not
        /// </summary>
        public bool DrawBorder
        {
            get { return _drawBorder; }
            set { this._drawBorder = value; }
        }

        /// <summary>
        /// Returns or sets the radius of the rounded corners
        /// </summary>
        public int RoundedRadius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        /// <summary>
        /// Returns or sets the size of the rectangle
        /// </summary>
        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }
        
        /// <summary>
        /// Returns or sets the size of the rectangle in the form of a rectangle
        /// </summary>
        public virtual Rectangle Rectangle
        {
            // A new Rectangle is built on every read from Location and Size. Changing the returned
            // value does not move or resize the primitive.
            get { return new Rectangle(Location, Size); }
            set
            {
                // The location field is written directly instead of going through the Location
                // property.
                _location = new Point(value.Left, value.Top);
                Size = new Size(value.Width, value.Height);
            }
        }

        /// <summary>
        /// Verifies if the point is inside the gfillable rectangle
        /// </summary>
        /// <param name="p"></param>
        /// <returns>true if the point is inside the filled rectangle</returns>
        public bool Contains(Point p)
        {
            // Rectangle.Contains leaves out the right and bottom edges. A 10x10 rectangle at (0,0)
            // contains (9,9) but not (10,10).
            return this.Rectangle.Contains(p);
        }

        /// <summary>
        /// Verifies that this GraphicPrimitive is valid
        /// </summary>
        /// <returns>null if it's valid or a GraphicExceptio otherwise.</returns>
        public new GraphicException IsValid()
        {
            // The fillable check runs first. When it fails, base.IsValid runs a second time and a
            // fresh exception is returned.
            if (base.IsValid() != null) {return base.IsValid();}
            // Exceptions from ValidRectangle carry no primitive, unlike the fillable check.
            return ValidRectangle(this.Rectangle);
        }
        
        /// <summary>
        /// Verifies is a rectangle can be used for drawing or not.
        /// If the rectangle is not valid for drawing, the method will return 
        /// a GraphicException with some parameters related to the error.
        /// </summary>
        /// <param name="_rect"></param>
        /// <returns>Null if the rectangle is valid or a GraphicException otherwise.</returns>
        private GraphicException ValidRectangle(Rectangle _rect)
        {
            // A zero width or height fails too, not only a negative one. A size problem is
            // informative but a negative position is halting. Size is checked first, so a
            // zero-sized rectangle at a negative position reports only the informative problem.
            if (_rect.Width <= 0 || _rect.Height <= 0)
            {
                return new GraphicException("Rectangle shouldn't have negative sizes",
                    GraphicException.GraphicExceptionEnum.WrongInputData,
                    GraphicException.GraphicExceptionImportance.InformativeException);
            }
            // Any part above or left of the origin counts as a negative position.
            if (_rect.Left < 0 || _rect.Top < 0)
            {
                return new GraphicException("Rectangle can't have a negative position",
                    GraphicException.GraphicExceptionEnum.WrongInputData,
                    GraphicException.GraphicExceptionImportance.HaltingException);
            }
            return null;
        }
        


        /// <summary>
        /// Draws this GraphicPrimitive with the specified renderer
        /// </summary>
        /// <param name="renderer"></param>
        public override void Draw(GraphicRenderer.AbstractRenderer renderer)
        {
            // The hatch is painted first and is 3 pixels larger on each side, so the fill covers
            // its middle and leaves a 3-pixel band. Example: 100x50 at (10,10) gives a hatch at
            // (7,7) of 106x56.
            if (this._selected)
            {
                Rectangle selectionRectangle = new Rectangle(this.Rectangle.Location, this.Rectangle.Size);
                selectionRectangle.Inflate(3, 3);
                // The hatch brush is created and disposed on every draw of a selected rectangle.
                using (HatchBrush selectionBrush = new HatchBrush(HatchStyle.DarkUpwardDiagonal, Color.LightGray))
                {
                    renderer.FillRectangle(selectionBrush, selectionRectangle);
                }
            }
            // Only a radius of exactly zero takes the plain path. Any other value, negative
            // included, goes to the rounded path.
            if (this._radius == 0)
            {
                renderer.FillRectangle(this._fillBrush, this.Rectangle);
                if (this._drawBorder) renderer.DrawRectangle(this._borderPen, this.Rectangle);
            }
            else
            {
                Rectangle r = this.Rectangle;
                // The fill rectangle grows by one pixel in each direction so that the fill reaches
                // the last row and column the outline covers. The border path below uses the
                // original rectangle.
                r.Width+=1;
                r.Height+=1;
                renderer.FillRoundedRectangle(this._fillBrush, r, this._radius, true);
                if (this._drawBorder)
                {
                    // The rounded border uses the same helper shape as
                    // AbstractRenderer.DrawRoundedRectangle.
                    GraphicsPath gp = SelleDor.Baseline.GUI.Common.PaintHelper.GetRoundedRectangle(this.Rectangle, this._radius);
                    // The rounded border is always drawn anti-aliased, but the plain border above
                    // is not.
                    renderer.DrawPath(this._borderPen, gp, true);
                }
            }
            
            
        }
        /// <summary>
        /// Handle the MouseLeftClick event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeftClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnFillableRectangleMouseLeftClick(this, e);
        }

        /// <summary>
        /// Handles the MouseDown event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseDown(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnFillableRectangleMouseDown(this, e);
        }

        /// <summary>
        /// Handles the MouseUp event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseUp(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnFillableRectangleMouseUp(this, e);
        }

        /// <summary>
        /// Handles the DoubleClick event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementDoubleClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnFillableRectangleMouseDoubleClick(this, e);
        }

        /// <summary>
        /// Handles the Move event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnFillableRectangleMove(this, e);
        }

        /// <summary>
        /// Handles the MouseMove event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnFillableRectangleMouseMove(this, e);
        }

        /// <summary>
        /// Handles the MouseLeave event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeave(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnFillableRectangleMouseLeave(this, e);
        }

        /// <summary>
        /// Handles the MouseRightClick event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseRightClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnFillableRectangleMouseRightClick(this, e);
        }

        /// <summary>
        /// Handles the MouseEnter event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseEnter(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnFillableRectangleMouseEnter(this, e);
        }


        /// <summary>
        /// Returns the bounded region of a GFillableRectangle.
        /// The returned bigger than Rectangle, because the border is also comprised in 
        /// the bounded rectangle.
        /// </summary>
        public override Rectangle BoundedRegion
        {
            // The 3-pixel inflation matches the selection hatch in Draw and is applied whether or
            // not the rectangle is selected. Keep both values in step.
            get
            {
                // For example, 20x10 at (5,5) gives (2,2) with size 26x16.
                Rectangle selectionRectangle = new Rectangle(this.Rectangle.Location, this.Rectangle.Size);
                selectionRectangle.Inflate(3, 3);
                return selectionRectangle;
            }
        }
        
        /// <summary>
        /// Returns or sets if the rectangle is selected.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }



        /// <summary>
        /// The size of the fillable rectangle
        /// </summary>
        protected Size _size;
        /// <summary>
        /// If the fillable rectangle is selected, this value will be true.
        /// </summary>
        protected bool _selected ;
        /// <summary>
        /// The Radius of the circle that makes the rounded corners.
        /// </summary>
        protected int _radius;
        
        

        
        #region IMovable members

        /// <summary>
        /// Moves this GFillableRectangle by the specified X (dx) and Y (dy) magnitude.
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public override void Move(int dx, int dy)
        {
            // Only the location moves. The size and radius stay the same.
            this._location.X += dx;
            this._location.Y += dy;
        }

        #endregion
    }

    /// <summary>
    /// A GraphicPrimitive that draw a simple line given two points
    /// </summary>
    public class GLine : BorderedGraphicPrimitive, IValidableGraphicPrimitive
    {
        /// <summary>
        /// Specifies if the second point is assigned or not
        /// </summary>
        protected bool _p2Assigned = false;
        /// <summary>
        /// The second point of the line
        /// </summary>
        protected Point _p2;


        /// <summary>
        /// Returns the second point of the line
        /// </summary>
        public Point P2
        {
            get { return _p2; }
            set
            {
                // Any assignment counts as set, including Point.Empty. There is no way to clear
                // the flag through this property.
                this._p2 = value;
                this._p2Assigned = true;
            }
        }
        /// <summary>
        /// Initializes an instance of GLine
        /// </summary>
        public GLine(Point p1, Point p2)
        {
            this.Location = p1;
            // P2 is set through its property so that _p2Assigned becomes true.
            this.P2 = p2;
            // The default is the shared system black pen. BorderWidth is recorded as 1 no matter
            // how wide the pen really is.
            this._borderPen = Pens.Black;
            this._borderWidth = 1;
        }

        public GLine(Point p1,Point p2,Pen pen)
        {
            this.Location = p1;
            this.P2=p2;
            // The given pen is stored as is. This constructor does not check it for null.
            this._borderPen = pen;
            this._borderWidth = 1;
        }

        /// <summary>
        /// Verifies GLine is valid or not for drawing.
        /// If the line is valid, it will return null.
        /// If the line isn't valid, it will return a GraphicException object
        /// </summary>
        /// <returns>Null if the GLine is valid, or a GraphicException instead</returns>
        public GraphicException IsValid()
        {
            // GLine lists IValidableGraphicPrimitive again, so interface calls land here. Only the
            // two endpoints are checked, not the pen or the border width.
            if (!this._locationAssigned || !_p2Assigned)
            {
                return new GraphicException("The line has null endings",
                    GraphicException.GraphicExceptionEnum.WrongInputData,
                    GraphicException.GraphicExceptionImportance.HaltingException, this);
            }
            return null;
        }

        /// <summary>
        /// Draw this GLine using the specified renderer
        /// </summary>
        /// <param name="renderer"></param>
        public override void Draw(GraphicRenderer.AbstractRenderer renderer)
        {
            // Draw does not call IsValid. An unassigned endpoint is drawn at whatever value the
            // field holds.
            renderer.DrawLine(this._borderPen, this.Location, this._p2);
        }



        /// <summary>
        /// Handles the MouseEnter event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseEnter(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLineMouseEnter(this, e);
        }

        /// <summary>
        /// Handles the Move event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLineMove(this, e);
        }

        /// <summary>
        /// Handles the MouseMove event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLineMouseMove(this, e);
        }

        /// <summary>
        /// Handles the Mouse Down event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseDown(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLineMouseDown(this, e);
        }

        /// <summary>
        /// Handles the Mouse Up event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseUp(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLineMouseUp(this, e);
        }

        /// <summary>
        /// Handles the Mouse Leave event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeave(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLineMouseLeave(this, e);
        }

        /// <summary>
        /// Handles the Mouse Right Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseRightClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLineMouseRightClick(this, e);
        }

        /// <summary>
        /// Handles the Mouse Left Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeftClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLineMouseLeftClick(this, e);
        }

        /// <summary>
        /// Handles the Mouse Double Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementDoubleClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLineMouseDoubleClick(this, e);
        }



        /// <summary>
        /// Returns the bounded region of a GLine.
        /// This will return the smallest rectangle that contains the whole line.
        /// </summary>
        public override Rectangle BoundedRegion
        {
            get
            {
                // The bounds of a horizontal or vertical line have zero height or width. Example:
                // (0,5)-(10,5) gives 10x0 at (0,5).
                GraphicsPath path=new GraphicsPath();
                path.AddLine(this.Location, this._p2);
                // Rectangle.Round rounds each float coordinate to the nearest integer.
                return Rectangle.Round(path.GetBounds());
            }
        }



        #region IMovable Members


        /// <summary>
        /// Moves this GLine by the specified X (dx) and Y (dy) offsets.
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public override void Move(int dx, int dy)
        {
            // Both endpoints shift by the same amount, so length and direction stay the same.
            this._location.X += dx;
            this._location.Y += dy;
            this._p2.X += dx;
            this._p2.Y += dy;
        }

        #endregion
    }

    /// <summary>
    /// A GraphicPrimitive that allows you to draw a polygon given a number of points.
    /// </summary>
    public class GPolygon : FillableGraphicPrimitive, IClickable
    {
        /// <summary>
        /// The array of points that determines the polygon.
        /// </summary>
        protected Point[] _polygon;
        /// <summary>
        /// Returns or sets the array of points that determine the poligon.
        /// </summary>
        public Point[] Polygon
        {
            get { return _polygon; }
            set
            {
                // The array is stored by reference. Move changes the caller's array in place.
                _polygon = value;
                // Location follows the first vertex. An empty array leaves Location as it was, and
                // a null array throws at Length.
                if (value.Length > 0)
                {
                    this.Location = value[0];
                }
            }
        }

        /// <summary>
        /// Draws the GPolygon using the specified Renderer.
        /// </summary>
        /// <param name="renderer"></param>
        public override void Draw(GraphicRenderer.AbstractRenderer renderer)
        {
            // The outline is drawn before the fill, so the fill paints over the inner part of the
            // border.
            renderer.DrawPolygon(this._borderPen, this._polygon);
            renderer.FillPolygon(this._fillBrush, this._polygon);
        }



        /// <summary>
        /// Handles the Move event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnPolygonMove(this, e);
        }

        /// <summary>
        /// Handles the MouseMove event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnPolygonMouseMove(this, e);
        }

        /// <summary>
        /// Handles the Mouse Leave event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeave(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnPolygonMouseLeave(this, e);
        }

        /// <summary>
        /// Handles the Mouse Right Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseRightClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnPolygonMouseRightClick(this, e);
        }

        /// <summary>
        /// Handles the Mouse Left Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeftClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnPolygonMouseLeftClick(this, e);
        }

        /// <summary>
        /// Handles the Mouse Enter event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseEnter(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnPolygonMouseEnter(this, e);
        }

        /// <summary>
        /// Handles the Mouse Double Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementDoubleClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnPolygonMouseDoubleClick(this, e);
        }

        /// <summary>
        /// Handles the Mouse Down event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseDown(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnPolygonMouseDown(this, e);
        }

        /// <summary>
        /// Handles the Mouse Up event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseUp(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnPolygonMouseUp(this, e);
        }



        /// <summary>
        /// Verifies if the point is inside the polygon of this GPolygon.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Contains(Point p)
        {
            GraphicsPath polygonPath = new GraphicsPath();
            // GraphicsPath uses the alternate fill mode by default. Where a self-crossing polygon
            // overlaps itself, the overlap counts as outside.
            polygonPath.AddPolygon(this._polygon);
            // A new path is built on every hit test.
            return polygonPath.IsVisible(p);
        }

        /// <summary>
        /// Returns the bounded region of a GPolygon.
        /// This will return the smallest rectangle that contains the whole polygon.
        /// </summary>
        public override Rectangle BoundedRegion
        {
            get
            {
                GraphicsPath polygonPath = new GraphicsPath();
                polygonPath.AddPolygon(this._polygon);
                // The result is the box around all vertices, with floats rounded to integers.
                return Rectangle.Round(polygonPath.GetBounds());
            }
        }



        #region IMovable members


        /// <summary>
        /// Moves this GPolygon by the specified X (dx) and Y (dy) offsets.
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public override void Move(int dx, int dy)
        {
            // The vertices are moved in place in the shared array.
            for (int i = 0; i < _polygon.Length; i++)
            {
                _polygon[i].X += dx;
                _polygon[i].Y += dy;
            }
            // Location is set again so it keeps matching the first vertex after the shift.
            if (_polygon.Length>0)
            {
                Location = _polygon[0];
            }
        }

        #endregion
    }
    /// <summary>
    /// A GraphicPrimitive that allows you to draw text inside a graphical representation.
    /// </summary>
    public class GText : GraphicPrimitive
    {
        /// <summary>
        /// Text to be drawn.
        /// </summary>
        protected string _text;
        /// <summary>
        /// Font of the text.
        /// </summary>
        protected Font _font;
        /// <summary>
        /// Brush for filling the text
        /// </summary>
        protected Brush _brush;

        /// <summary>
        /// Returns or sets the brush for filling the text.
        /// </summary>
        protected Brush Brush
        {
            get { return _brush; }
            set { this._brush = value; }
        }
        /// <summary>
        /// Returns or sets the Font for drawing the text
        /// </summary>
        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// Returns or sets the text to be drawn
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }



        /// <summary>
        /// Returns the bounded region of a GText.
        /// This will return the smallest rectangle that contains the whole text.
        /// </summary>
        public override Rectangle BoundedRegion
        {
            get
            {
                // A throwaway Control exists only to get a screen Graphics for measuring, so the
                // result follows screen settings rather than the target surface.
                Control c = new Control();
                Graphics g = c.CreateGraphics();
                // MeasureString includes the padding GDI+ adds around text, so the box is a little
                // larger than the glyphs.
                Rectangle result = Rectangle.Round(new RectangleF(this._location, g.MeasureString(this._text, this._font)));
                // The Graphics is released before its Control.
                g.Dispose();
                c.Dispose();
                return result;
            }
        }


        #region IMovable Members


        /// <summary>
        /// Moves this GText by the specified X (dx) and Y (dy) magnitude.
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public override void Move(int dx, int dy)
        {
            this._location.X += dx;
            // Only the anchor point moves. The text, font and brush stay the same.
            this._location.Y += dy;
        }

        #endregion



        /// <summary>
        /// Draws this GText using the specified Renderer.
        /// </summary>
        /// <param name="renderer"></param>
        public override void Draw(GraphicRenderer.AbstractRenderer renderer)
        {
            // The text is drawn at the location field. The font and brush are passed through
            // unchecked.
            renderer.DrawString(this._text, this._font, this._brush, this._location);
        }



        /// <summary>
        /// Handles the Move event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the MouseMove event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the Mouse Leave event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeave(MouseHelper mouseHelper, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the Mouse Right Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseRightClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the Mouse Left Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeftClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the Mouse Double Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementDoubleClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the Mouse Enter event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseEnter(MouseHelper mouseHelper, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the Mouse Down event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseDown(MouseHelper mouseHelper, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the Mouse Up event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseUp(MouseHelper mouseHelper, MouseEventArgs e)
        {
            
        }
    }
    /// <summary>
    /// A GraphicPrimitive that allows you to draw a text with a specified format.
    /// </summary>
    public class GTextWithFormat : GText
    {
        /// <summary>
        /// Format of the text.
        /// </summary>
        protected StringFormat _format;
        /// <summary>
        /// Returns or sets the format of the text.
        /// </summary>
        public StringFormat Format
        {
            get { return _format; }
            set { _format = value; }
        }



        /// <summary>
        /// Draws this GTextWithFormat using the specifed Renderer.
        /// </summary>
        /// <param name="renderer"></param>
        public override void Draw(GraphicRenderer.AbstractRenderer renderer)
        {
            // The format can change alignment around the anchor point, for example centring the
            // text on it.
            renderer.DrawString(this._text, this._font, this._brush, this._location, this._format);
        }



        /// <summary>
        /// Returns the bounded region of a GTextWithFormat.
        /// This will return the smallest rectangle that contains the whole text.
        /// </summary>
        public override Rectangle BoundedRegion
        {
            get
            {
                Control c = new Control();
                Graphics g = c.CreateGraphics();
                // The size is measured with the same format used to draw. The box is still placed
                // with its corner at the location, even when the format aligns the text
                // differently.
                Rectangle result = Rectangle.Round(new RectangleF(this._location, g.MeasureString(this._text, this._font, this._location, this._format)));
                g.Dispose();
                c.Dispose();
                return result;
            }
        }
    }
    /// <summary>
    /// A GraphicPrimitive that allows you to draw a text with a format inside a rectangle.
    /// </summary>
    public class GRectangledText : GTextWithFormat
    {
        /// <summary>
        /// The rectangle in which the text will be drawn
        /// </summary>
        protected RectangleF _rect;
        /// <summary>
        /// Returns or sets the rectanbge in which the text will be drawn
        /// </summary>
        public RectangleF Rect
        {
            get { return _rect; }
            set { _rect = value; }
        }



        /// <summary>
        /// Draws this GRectangledText using the specified Renderer.
        /// </summary>
        /// <param name="renderer"></param>
        public override void Draw(GraphicRenderer.AbstractRenderer renderer)
        {
            // Only the rectangle positions the text here. The inherited location is not used for
            // drawing.
            renderer.DrawString(this._text, this._font, this._brush, this._rect, this._format);
        }



        /// <summary>
        /// Returns the bounded region of a GRectangledText.
        /// </summary>
        public override Rectangle BoundedRegion
        {
            get
            {
                // The bounds are the layout rectangle, whatever the text's real size.
                return Rectangle.Round(_rect);
            }
        }
        
        #region IMovable Members


        /// <summary>
        /// Moves this GRectangledText by the specified X (dx) and Y (dy) magnitude.
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public override void Move(int dx, int dy)
        {
            // The base call shifts the inherited location as well, so the two stay in step even
            // though only the rectangle is drawn.
            base.Move(dx, dy);
            _rect.Y += dy;
            _rect.X += dx;
        }

        #endregion
    }
    /// <summary>
    /// A GraphicPrimitive that allows you to draw a selectable line that can be clicked, selected and moved.
    /// </summary>
    public class GSelectableLine : GLine, IClickable, IValidableGraphicPrimitive
    {
        public GSelectableLine(Point p1, Point p2) : base(p1,p2){}

        public GSelectableLine(Point p1, Point p2, Pen pen) : base(p1, p2, pen){}

        /// <summary>
        /// Returns true if the point is inside the line.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Contains(Point p)
        {
            // A 10-pixel pen gives about 5 pixels of click tolerance on each side of the line.
            return Intersects(p, 10);
        }

        /// <summary>
        /// Verfies if a point is over the line.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        protected bool Intersects(Point point,int width)
        {

            bool result=false;
            // A temporary pen of the requested width is used only to widen the path and is
            // disposed afterwards.
            using (Pen pen=new Pen(Color.Black,(float)width))
            {
                GraphicsPath _path=new GraphicsPath();
                // A zero-length line cannot be widened into an area, so it never registers a hit.
                if (this.Location!=P2)
                {
                    _path.AddLine(this.Location, this._p2);
                    // Widen turns the line into the outline of a band, so IsVisible tests the band
                    // and not the one-pixel line.
                    _path.Widen(pen);
                    if (_path.IsVisible(point))
                    {
                        result = true;
                    } 
                }
                else
                {
                    result = false;
                }
            }
            
            return result;
        }

        #region IValidableGraphicPrimitive Members

        /// <summary>
        /// Verifies if this GSelectableLine is valid.
        /// </summary>
        /// <returns></returns>
        public new GraphicException IsValid()
        {
            // This forwards to GLine's endpoint check so that this class's re-listed interface
            // maps to the same rule.
            return base.IsValid();
        }

        #endregion
    }

    /// <summary>
    /// A GraphicPrimitive that allows you to draw a path that is composed of selectable lines(GSelectableLines).
    /// </summary>
    public class GSelectableLinePath : BorderedGraphicPrimitive, IValidableGraphicPrimitive, IClickable
    {
        /// <summary>
        /// Adds a line to the path.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public void AddLine(Point p1, Point p2)
        {
            // Each segment gets the default black pen. Draw uses the path's own pen, so segment
            // pens affect only their own validity.
            this._lines.Add(new GSelectableLine(p1, p2));
        }

        /// <summary>
        /// The path that compose this GSelectableLinePath.
        /// </summary>
        public GraphicsPath Path
        {
            get
            {
                // A new path is built on every read. Within one figure GraphicsPath joins each
                // line to the end of the previous one, so segments that do not touch are linked by
                // an extra stroke in the drawing and the bounds.
                GraphicsPath result=new GraphicsPath();
                foreach (GSelectableLine gsl in _lines)
                {
                    result.AddLine(gsl.Location,gsl.P2);
                }
                return result;
            }
        }
        /// <summary>
        /// an array of GLines that make the GSelectableLinePath.
        /// </summary>
        protected List<GSelectableLine> _lines=new List<GSelectableLine>();

        #region IValidableGraphicPrimitive Members

        /// <summary>
        /// Verifies that this GSelectableLinePath is valid.
        /// </summary>
        /// <returns></returns>
        public GraphicException IsValid()
        {
            // An empty path is a halting problem, not a silent no-op.
            if (this._lines.Count==0)
            {
                return new GraphicException("There are no lines in the GSelectableLinePath",GraphicException.GraphicExceptionEnum.WrongInputData,
                    GraphicException.GraphicExceptionImportance.HaltingException,this);
            }
            
            // The first invalid segment decides the result. Its IsValid runs twice, once to test
            // and once to return.
            foreach (IValidableGraphicPrimitive ivgp in _lines)
            {
                if (ivgp.IsValid()!=null)
                {
                    return ivgp.IsValid();
                }
            }
            return null;
        }

        #endregion

        #region IClickable Members

        /// <summary>
        /// Verifies if the point is inside the GraphicsPath.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Contains(Point p)
        {
            // Hits are tested per segment with each segment's 10-pixel tolerance. The connecting
            // strokes the GraphicsPath adds between separate segments are not clickable.
            foreach (IClickable ic in _lines)
            {
                if (ic.Contains(p)==true)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion



        /// <summary>
        /// Draws this GSelectableLinePath using the specified Renderer.
        /// </summary>
        /// <param name="renderer"></param>
        public override void Draw(GraphicRenderer.AbstractRenderer renderer)
        {
            // The path is drawn without anti-aliasing and with this object's pen, not the segment
            // pens.
            renderer.DrawPath(this._borderPen, this.Path, false);
        }



        /// <summary>
        /// Handles the Move event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLinePathMove(this, e);
        }

        /// <summary>
        /// Handles the MouseMove evetn.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseMove(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLinePathMouseMove(this, e);
        }

        /// <summary>
        /// Handles the Mouse Leave event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeave(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLinePathMouseLeave(this, e);
        }

        /// <summary>
        /// Handles the Mouse Enter event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseEnter(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLinePathMouseEnter(this, e);
        }

        /// <summary>
        /// Handles the Mouse Right Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseRightClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLinePathMouseRightClick(this, e);
        }

        /// <summary>
        /// Handles the Mouse Left Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseLeftClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLinePathMouseLeftClick(this, e);
        }

        /// <summary>
        /// Handles the Mouse Double Click event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementDoubleClick(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLinePathMouseDoubleClick(this, e);
        }

        /// <summary>
        /// Handles the Mouse Down event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseDown(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLinePathMouseDown(this, e);
        }

        /// <summary>
        /// Handles the Mouse Up event.
        /// </summary>
        /// <param name="mouseHelper"></param>
        /// <param name="e"></param>
        public override void OnElementMouseUp(MouseHelper mouseHelper, MouseEventArgs e)
        {
            mouseHelper.OnLinePathMouseUp(this, e);
        }

        /// <summary>
        /// Returns the bounded region of a GSelectableLinePath.
        /// This will return the smallest rectangle that contains the whole path.
        /// </summary>
        public override Rectangle BoundedRegion
        {
            get
            {
                // The bounds include any connecting strokes added between segments that do not
                // touch.
                return Rectangle.Round(Path.GetBounds());
            }
        }

        #region IMovable Members

        /// <summary>
        /// Moves this GSelectableLinePath by the specified X (dx) and Y (dy) offsets.
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public override void Move(int dx, int dy)
        {
            // Only the segments move. The path's own Location field does not change.
            foreach (GSelectableLine l in _lines)
            {
                l.Move(dx, dy);
            }
        }

        #endregion
    }
}
