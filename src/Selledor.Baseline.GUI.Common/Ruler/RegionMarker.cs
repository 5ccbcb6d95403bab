/*
 * Draws a shaded band for the value range _from.._to on a ruler panel. DrawRegion clamps the range
 * to the conversor's visible horizontal range and turns it into pixels. It then fills a
 * semi-transparent gradient clipped to a rounded version of the global rectangle and draws a
 * 2-pixel line at the end position. When _drawTo is set, it also writes the end label above the
 * rectangle. Conversor and GlobalRectangle must be assigned before DrawRegion, which reads both.
 * Subclasses change the label text through StringOfTo and StringOfFrom and add cleanup through
 * Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.Common.Ruler
{
    public class RegionMarker : IDisposable
    {
        protected double _from;
        protected double _to;
        protected ValueScreenConversor _conversor;
        protected Rectangle _globalRectangle;
        protected RulerComponent _ruler;
        protected bool _drawFrom;
        protected bool _drawTo;
        protected Color _color1 = Color.LightYellow;
        protected Color _color2 = Color.Wheat;
        protected bool _drawTriangles = true;
        /// <summary>
        /// Pixel position of the band's end from the most recent DrawRegion that drew something; -1
        /// until then.
        /// </summary>
        private int _previousToHPos = -1;

        public RegionMarker(RulerComponent ruler, double from, double to, Color color1, Color color2)
        {
            _ruler = ruler;
            _from = from;
            _to = to;
            _color1 = color1;
            _color2 = color2;
        }

        public RegionMarker(RulerComponent ruler, double from, double to)
            : this(ruler, from, to, Color.LightYellow, Color.Wheat)
        {
        }

        /// <summary>
        /// Leaves _ruler null and both bounds at zero; a subclass constructor that does not chain
        /// to another constructor runs this one and then sets the fields itself.
        /// </summary>
        public RegionMarker()
        {
        }

        internal bool DrawTo
        {
            get { return _drawTo; }
            set { _drawTo = value; }
        }
        internal bool DrawTriangles
        {
            get { return _drawTriangles; }
            set { _drawTriangles = value; }
        }
        internal bool DrawFrom
        {
            get { return _drawFrom; }
            set { _drawFrom = value; }
        }

        internal Rectangle GlobalRectangle
        {
            get { return _globalRectangle; }
            set { _globalRectangle = value; }
        }

        internal ValueScreenConversor Conversor
        {
            get { return _conversor; }
            set { _conversor = value; }
        }

        protected virtual string StringOfTo
        {
            get { return _to.ToString(); }
        }
        protected virtual string StringOfFrom
        {
            get { return _from.ToString(); }
        }

        public void DrawRegion(Graphics g)
        {
            // Clamping keeps the band inside the visible values: a region 5..50 with a visible
            // range 10..40 draws 10..40. A region wholly outside gives first >= last, and nothing
            // is drawn or recorded.
            double first = Math.Max(_from, _conversor.FirstHValue);
            double last = Math.Min(_to, _conversor.LastHValue);
            if (first < last)
            {
                int pos1 = _conversor.ValueToScreenCoordsH(first);
                int pos2 = _conversor.ValueToScreenCoordsH(last);
                Rectangle drawingRectangle = new Rectangle(pos1, _globalRectangle.Top, pos2 - pos1, _globalRectangle.Height);
                // When the clamped start lands exactly on the plot's left edge, the band is
                // stretched to the global rectangle's left so it also covers the margin. Example:
                // global Left 0, Screen.Left 20, pos2 100 gives X 0 and Width 100.
                if (_conversor.Screen.Left == pos1)
                {
                    drawingRectangle.X = _globalRectangle.Left;
                    drawingRectangle.Width = pos2 - _globalRectangle.Left;
                }
                // Same widening on the right: with Screen.Right 300 and global Right 320, the
                // width grows by 20 pixels.
                if (_conversor.Screen.Right == pos2)
                {
                    drawingRectangle.Width = drawingRectangle.Width + _globalRectangle.Right - pos2;
                }
                // The clip is a rounded rectangle with radius 10, so the fill does not paint past
                // the panel's rounded corners. The caller's clip is saved and restored in the
                // finally block even if drawing throws.
                Region drawablePanelRegion = new Region(SelleDor.Baseline.GUI.Common.PaintHelper.GetRoundedRectangle(_globalRectangle, 10 ));
                Region oldRegion = g.Clip;
                g.Clip = drawablePanelRegion;
                try
                {
                    // Both colours get alpha 150 of 255, so whatever was drawn underneath stays
                    // partly visible through the band.
                    using (Brush brush = new LinearGradientBrush(drawingRectangle, Color.FromArgb(150, _color1), Color.FromArgb(150, _color2), 180))
                    {
                        g.FillRectangle(brush, drawingRectangle);
                    }
                    using (Pen pen = new Pen(_color1, 2))
                    {
                        // Only the end of the range gets an edge line, drawn at the clamped end
                        // pixel even when the fill was widened to the margin.
                        g.DrawLine(pen, new Point(pos2, _globalRectangle.Top), new Point(pos2, _globalRectangle.Bottom));
                    }
                }
                finally
                {
                    g.Clip = oldRegion;
                }

                // The label is centred horizontally on the end line and sits 1 pixel above the
                // global rectangle, after the clip has been restored, so it is not cut by the
                // rounded region.
                if (_drawTo)
                {
                    using (Font font = new Font("Verdana", 7, FontStyle.Bold))
                    {
                        StringFormat strFormat = new StringFormat();
                        strFormat.LineAlignment = StringAlignment.Center;
                        strFormat.Alignment = StringAlignment.Center;

                        SizeF stringSize = g.MeasureString(StringOfTo, font);
                        RectangleF strRectangle = new RectangleF();
                        strRectangle.X = pos2 - stringSize.Width / 2;
                        strRectangle.Width = stringSize.Width;
                        strRectangle.Height = stringSize.Height;
                        strRectangle.Y = _globalRectangle.Top - strRectangle.Height - 1;
                        g.DrawString(StringOfTo, font, Brushes.Black, strRectangle, strFormat);
                    }
                }
                // Records the end pixel only after a successful draw, so an off-screen region
                // leaves the previous value.
                _previousToHPos = pos2;
            }
        }
        public virtual void Dispose()
        { }
    }
}
