namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;

    /// <summary>
    /// Draws on a Graphics in diagram units: every coordinate given is converted to pixels by the
    /// converter, except the sizes the *SizeInPixels members take.
    /// </summary>
    public class Canvas : IDisposable
    {
        private Graphics graphics;
        private UnitConverter converter;

        public Canvas(Graphics graphics, UnitConverter converter, bool antiAliasing)
        {
            this.graphics = graphics;
            this.converter = converter;
            AntiAliasing = antiAliasing;
        }

        public Graphics Graphics
        {
            get { return graphics; }
        }

        public UnitConverter Converter
        {
            get { return converter; }
        }

        public float Zoom
        {
            get { return converter.Zoom; }
        }

        public bool AntiAliasing
        {
            get { return graphics.SmoothingMode == SmoothingMode.AntiAlias; }
            set { graphics.SmoothingMode = value ? SmoothingMode.AntiAlias : SmoothingMode.None; }
        }

        private GraphicsPath ToPixels(GraphicsPath path)
        {
            GraphicsPath result = (GraphicsPath)path.Clone();
            Matrix m = new Matrix();
            m.Scale(converter.MillimitersToPixels(1000, UnitConverter.Direction.Horizontal) / 1000F,
                    converter.MillimitersToPixels(1000, UnitConverter.Direction.Vertical) / 1000F);
            result.Transform(m);
            m.Dispose();
            return result;
        }

        public void DrawPath(Pen pen, GraphicsPath path)
        {
            using (GraphicsPath p = ToPixels(path))
            {
                graphics.DrawPath(pen, p);
            }
        }

        public void FillPath(Brush brush, GraphicsPath path)
        {
            using (GraphicsPath p = ToPixels(path))
            {
                graphics.FillPath(brush, p);
            }
        }

        /// <summary>
        /// Draws the image at its own pixel size with its top-left at the location.
        /// </summary>
        public void DrawImageUnscaled(Image image, Point location)
        {
            graphics.DrawImageUnscaled(image, converter.MillimitersToPixels(location));
        }

        public void DrawFilledRectangle(Pen pen, Brush brush, Rectangle rc)
        {
            Rectangle rcPixels = converter.MillimitersToPixels(rc);
            graphics.FillRectangle(brush, rcPixels);
            graphics.DrawRectangle(pen, rcPixels);
        }

        /// <summary>
        /// The canvas does not own the Graphics it draws on; the caller disposes that.
        /// </summary>
        public void Dispose()
        {
        }

        public void DrawPolygon(Pen pen, Point[] points)
        {
            graphics.DrawPolygon(pen, converter.MillimitersToPixels(points));
        }

        public void FillPolygon(Brush brush, Point[] points)
        {
            graphics.FillPolygon(brush, converter.MillimitersToPixels(points));
        }

        public void DrawLine(Pen pen, Point p1, Point p2)
        {
            graphics.DrawLine(pen, converter.MillimitersToPixels(p1), converter.MillimitersToPixels(p2));
        }

        public void DrawRectangle(Pen pen, Rectangle rc)
        {
            graphics.DrawRectangle(pen, converter.MillimitersToPixels(rc));
        }

        public void FillRectangle(Brush brush, Rectangle rc)
        {
            graphics.FillRectangle(brush, converter.MillimitersToPixels(rc));
        }

        /// <summary>
        /// A ring: the outer ellipse in the first brush, the inner half in the second.
        /// </summary>
        public void FillDonut(Brush brush, Brush brushHole, int x, int y, int width, int height)
        {
            Rectangle rc = converter.MillimitersToPixels(new Rectangle(x, y, width, height));
            graphics.FillEllipse(brush, rc);
            Rectangle hole = rc;
            hole.Inflate(-rc.Width / 4, -rc.Height / 4);
            graphics.FillEllipse(brushHole, hole);
        }

        /// <summary>
        /// A framed sign filling the bounds, with the images side by side in it, the color key
        /// drawn transparent.
        /// </summary>
        public void DrawImageSign(Pen pen, Brush background, Rectangle bounds, IList<Image> images, Color colorKey)
        {
            Rectangle rc = converter.MillimitersToPixels(bounds);
            graphics.FillRectangle(background, rc);
            if (images != null && images.Count > 0)
            {
                int width = rc.Width / images.Count;
                for (int i = 0; i < images.Count; i++)
                {
                    DrawImageKeyed(images[i], new Rectangle(rc.X + i * width, rc.Y, width, rc.Height), colorKey);
                }
            }
            graphics.DrawRectangle(pen, rc);
        }

        /// <summary>
        /// Draws the image at its own pixel size centred on the rectangle.
        /// </summary>
        public void DrawCenteredImageUnscaled(Image image, Rectangle rect, Color colorKey)
        {
            Rectangle rc = converter.MillimitersToPixels(rect);
            DrawImageKeyed(image, new Rectangle(
                rc.X + (rc.Width - image.Width) / 2,
                rc.Y + (rc.Height - image.Height) / 2,
                image.Width, image.Height), colorKey);
        }

        private void DrawImageKeyed(Image image, Rectangle rc, Color colorKey)
        {
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorKey(colorKey, colorKey);
                graphics.DrawImage(image, rc, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>
        /// A round sign of the given pixel size centred on the location, with the text in it.
        /// </summary>
        public void DrawSignSizeInPixels(string text, Font font, Brush brush, Brush brushText, Point location, int sizeInPixels)
        {
            Point pt = converter.MillimitersToPixels(location);
            Rectangle rc = new Rectangle(pt.X - sizeInPixels, pt.Y - sizeInPixels, sizeInPixels * 2, sizeInPixels * 2);
            graphics.FillEllipse(brush, rc);
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                graphics.DrawString(text, font, brushText, rc, sf);
            }
        }

        /// <summary>
        /// A clock of the given pixel radius centred on the location: the whole dial in the
        /// second brush and the slice from start to start + sweep (percentages of a turn, from
        /// twelve o'clock) in the first.
        /// </summary>
        public void FillPercentageClockSizeInPixels(Brush brushSlice, Brush brushDial, Point location, int sizeInPixels, float startPercentage, float sweepPercentage)
        {
            Point pt = converter.MillimitersToPixels(location);
            Rectangle rc = new Rectangle(pt.X - sizeInPixels, pt.Y - sizeInPixels, sizeInPixels * 2, sizeInPixels * 2);
            graphics.FillEllipse(brushDial, rc);
            if (sweepPercentage > 0)
            {
                graphics.FillPie(brushSlice, rc, -90F + startPercentage * 3.6F, sweepPercentage * 3.6F);
            }
            graphics.DrawEllipse(Pens.Black, rc);
        }
    }
}
