using System;
using Selledor.Baseline.GUI.Common.GraphicalRepresentation;
using System.Drawing;
using Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.Common.GraphicRenderer
{
    /// <summary>
    /// Abstract Class that describes the basic functions for a renderer
    /// Being a renderer a switching class capable of drawing a graphical representation
    /// Into a specific useful graphic device
    /// </summary>
    public abstract class AbstractRenderer
    {
        /// <summary>
        /// Draws a line from P1 to P2 using the specified Pen.
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public abstract void DrawLine(Pen pen, Point p1, Point p2);
        /// <summary>
        /// Draws a rectangle with the specified pen and the given rectangle
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="rect"></param>
        public abstract void DrawRectangle(Pen pen, Rectangle rect);
        /// <summary>
        /// Draws a polygon with the specified pen and the given array of points
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="points"></param>
        public abstract void DrawPolygon(Pen pen, Point[] points);
        /// <summary>
        /// Draws a graphics path with the specified pen and with the specfied flag for 
        /// anti-aliasing curves.
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="path"></param>
        /// <param name="useAntiAlias"></param>
        public abstract void DrawPath(Pen pen, GraphicsPath path, bool useAntiAlias);
        /// <summary>
        /// Draws a text with the given text, font and brush in the given point.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="br"></param>
        /// <param name="point"></param>
        public abstract void DrawString(string text, Font font, Brush br, PointF point);
        /// <summary>
        /// Draws a text with the given parameters: text, font and brush, the point where it should be drawn, and the 
        /// String Format of the text.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="br"></param>
        /// <param name="point"></param>
        /// <param name="sf"></param>
        public abstract void DrawString(string text, Font font, Brush br, PointF point, StringFormat sf);
        /// <summary>
        /// Draws a text with the given parameters: text, font, brush, the rectangle in which the text should be drawn
        /// and the string format of the text.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="br"></param>
        /// <param name="rect"></param>
        /// <param name="sf"></param>
        public abstract void DrawString(string text, Font font, Brush br,RectangleF rect, StringFormat sf);
        /// <summary>
        /// Fills a rectangle with the specified brush and the given rectangle.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="rect"></param>
        public abstract void FillRectangle(Brush brush, Rectangle rect);
        /// <summary>
        /// Fills a rounded rectangle with the specified brush, the given rectangle,
        /// corner radius, and a flag that specified whether to use anti aliased curves
        /// or not for drawing rounded corners.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="rect"></param>
        /// <param name="cornerRadius"></param>
        /// <param name="useAntiAlias"></param>
        public abstract void FillRoundedRectangle(Brush brush, Rectangle rect, int cornerRadius, bool useAntiAlias);
        /// <summary>
        /// Fills a polygon with the specified brush and the given array of points that are the vertices.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="points"></param>
        public abstract void FillPolygon(Brush brush, Point[] points);
        /// <summary>
        /// Fills a round rectangle given a brush and a rectangle with parameters that specify
        /// if the left and the right hand side corners should be rounded or not.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="rect"></param>
        /// <param name="cornerRadius"></param>
        /// <param name="leftRound"></param>
        /// <param name="rightRound"></param>
        public abstract void FillRoundedRectangle(Brush brush, Rectangle rect, int cornerRadius,bool leftRound,bool rightRound);
        /// <summary>
        /// Draws the given graphical representation
        /// </summary>
        /// <param name="rep"></param>
        public void DrawGraphicalRepresentation(GraphicRepresentation rep)
        {
            // A null representation draws nothing and does not throw.
            if (rep != null)
            {
                // The order of GetPrimitives is the paint order, so later primitives cover earlier
                // ones.
                foreach (GraphicPrimitive gr in rep.GetPrimitives())
                {
                    // Primitives are drawn without calling IsValid first.
                    gr.Draw(this);
                }
            }
        }

        /// <summary>
        /// Draws a rounded rectangle with the given parameters: a pen for the border, the rectangle, the corner radius and a flag
        /// for the anti aliased curves. 
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="rect"></param>
        /// <param name="cornerRadius"></param>
        /// <param name="useAntiAlias"></param>
        public void DrawRoundedRectangle(Pen pen, Rectangle rect, int cornerRadius, bool useAntiAlias)
        {
            // The path shape is the same one GFillableRectangle uses for its rounded border.
            GraphicsPath gp=SelleDor.Baseline.GUI.Common.PaintHelper.GetRoundedRectangle(rect, cornerRadius);
       
            // DrawPath is abstract, so the concrete renderer decides how anti-aliasing is applied.
            DrawPath(pen, gp, useAntiAlias);
        }
    }
    /// <summary>
    /// Renderer for GDI presentation.
    /// </summary>
    public class GDIRenderer : AbstractRenderer
    {
        /// <summary>
        /// RenderingEngine must be set before any draw call, or every call fails on a null
        /// Graphics. The renderer neither creates nor disposes it.
        /// </summary>
        private Graphics _g;
        /// <summary>
        /// Draws a line using the specified Renderer.
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public override void DrawLine(Pen pen, Point p1, Point p2)
        {
            _g.DrawLine(pen, p1, p2);
        }
        /// <summary>
        /// Draws a Rectangle using the specified Renderer.
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="rect"></param>
        public override void  DrawRectangle(Pen pen, Rectangle rect)
        {
            _g.DrawRectangle(pen, rect);
        }
        /// <summary>
        /// Draws a Polygon using the specified Renderer.
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="points"></param>
        public override void DrawPolygon(Pen pen, Point[] points)
        {
            _g.DrawPolygon(pen,points);
        }
        /// <summary>
        /// Draws a Path using the specified Renderer.
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="path"></param>
        /// <param name="useAntiAlias"></param>
        public override void DrawPath(Pen pen, GraphicsPath path, bool useAntiAlias)
        {
            // When the flag is false, the current smoothing mode of the Graphics is used as it is.
            if (useAntiAlias)
            {
                // The caller's smoothing mode is saved and restored so anti-aliasing does not
                // carry over into later drawing. If DrawPath throws, AntiAlias stays set.
                SmoothingMode sm = _g.SmoothingMode;
                _g.SmoothingMode = SmoothingMode.AntiAlias;
                _g.DrawPath(pen, path);
                _g.SmoothingMode = sm;
            }
            else
            {
                _g.DrawPath(pen, path);
            }
        }
        /// <summary>
        /// Fills a Rectangle using the specified Renderer.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="rect"></param>
        public override void  FillRectangle(Brush brush, Rectangle rect)
        {
 	        _g.FillRectangle(brush, rect);
        }
        /// <summary>
        /// Fills a Polygon using the specified Renderer.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="points"></param>
        public override void FillPolygon(Brush brush, Point[] points)
        {
            _g.FillPolygon(brush, points);
        }
        /// <summary>
        /// Returns or sets the Rendering Engine. This in this case is the Graphics object of GDI+.
        /// </summary>
        public Graphics RenderingEngine
        {
            get
            {
                return _g;
            }
            set
            {
                // The Graphics can be swapped between paints, for example to a new one on each
                // Paint event.
                _g = value;
            }
        }

        /// <summary>
        /// Draws the given text with the given parameters.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="br"></param>
        /// <param name="point"></param>
        public override void DrawString(string text, Font font, Brush br, PointF point)
        {
            _g.DrawString(text, font, br, point);
        }
        /// <summary>
        /// Draws the given text with the given parameters <see cref="DrawString(string,Font,Brush,RectangleF,StringFormat)"/>
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="br"></param>
        /// <param name="rect"></param>
        /// <param name="sf"></param>
        public override void DrawString(string text, Font font, Brush br, RectangleF rect, StringFormat sf)
        {
            _g.DrawString(text, font, br, rect, sf);
        }
        /// <summary>
        /// Draws the given text with the given parameters <see cref="DrawString(string,Font,Brush,PointF,StringFormat)"/>
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="br"></param>
        /// <param name="point"></param>
        /// <param name="sf"></param>
        public override void DrawString(string text, Font font, Brush br, PointF point, StringFormat sf)
        {
            _g.DrawString(text, font, br, point, sf);
        }
        /// <summary>
        /// Fills a Rounded Rectangle with the specified Renderer.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="rect"></param>
        /// <param name="cornerRadius"></param>
        /// <param name="useAntiAlias"></param>
        public override void FillRoundedRectangle(Brush brush, Rectangle rect, int cornerRadius, bool useAntiAlias)
        {
            // This choice is passed to the helper. GFillableRectangle always passes true.
            if (useAntiAlias)
            {
                SelleDor.Baseline.GUI.Common.PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(_g, brush, rect, cornerRadius);
            }
            else
            {
                SelleDor.Baseline.GUI.Common.PaintHelper.FillRoundedRectangle(_g, brush, rect, cornerRadius);
            }
        }
        /// <summary>
        /// Fills a Round Rectangle with the specified Renderer, and the parameters for Right And Left hand side corners.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="rect"></param>
        /// <param name="cornerRadius"></param>
        /// <param name="leftRound"></param>
        /// <param name="rightRound"></param>
        public override void FillRoundedRectangle(Brush brush, Rectangle rect, int cornerRadius,bool leftRound,bool rightRound)
        {
            // This overload always uses the anti-aliased helper and has no flag to turn it off.
            SelleDor.Baseline.GUI.Common.PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(_g, brush, rect, cornerRadius, leftRound, rightRound);
        }
    }
}
