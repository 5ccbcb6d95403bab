/*
 * Converts between diagram units and pixels with one factor per axis, resolution times zoom
 * divided by 254, and rounds every result to a whole number. Points, sizes, rectangles and point
 * arrays are split into their horizontal and vertical values and converted one by one, so a round
 * trip can end away from its start. Clone gives an independent copy whose zoom can be changed on
 * its own.
 */
namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Converts between diagram units, tenths of a millimetre, and screen pixels at the screen's
    /// resolution and the control's zoom.
    /// </summary>
    public class UnitConverter : ICloneable
    {
        public enum Direction
        {
            Horizontal,
            Vertical,
        }

        private const float UnitsPerInch = 254F;
        private float dpiX;
        private float dpiY;
        private float zoom;

        public UnitConverter(float dpiX, float dpiY, float zoom)
        {
            this.dpiX = dpiX;
            this.dpiY = dpiY;
            this.zoom = zoom;
        }

        public UnitConverter(Graphics g) : this(g.DpiX, g.DpiY, 1F)
        {
        }

        public float Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }

        /// <summary>
        /// Example at 96 dpi and zoom 1: the factor is 96 / 254 ≈ 0.378, so 100 units give
        /// Round(37.8) = 38 pixels, and 38 pixels give back Round(100.54) = 101 units.
        /// </summary>
        private float Factor(Direction direction)
        {
            return (direction == Direction.Horizontal ? dpiX : dpiY) * zoom / UnitsPerInch;
        }

        public int MillimitersToPixels(int value, Direction direction)
        {
            return (int)Math.Round(value * Factor(direction));
        }

        /// <summary>
        /// A zoom or resolution of zero makes the factor zero, and the float division then yields
        /// infinity instead of throwing.
        /// </summary>
        public int PixelsToMillimiters(int value, Direction direction)
        {
            return (int)Math.Round(value / Factor(direction));
        }

        public Point MillimitersToPixels(Point pt)
        {
            return new Point(MillimitersToPixels(pt.X, Direction.Horizontal), MillimitersToPixels(pt.Y, Direction.Vertical));
        }

        public Point PixelsToMillimiters(Point pt)
        {
            return new Point(PixelsToMillimiters(pt.X, Direction.Horizontal), PixelsToMillimiters(pt.Y, Direction.Vertical));
        }

        public Size MillimitersToPixels(Size sz)
        {
            return new Size(MillimitersToPixels(sz.Width, Direction.Horizontal), MillimitersToPixels(sz.Height, Direction.Vertical));
        }

        public Size PixelsToMillimiters(Size sz)
        {
            return new Size(PixelsToMillimiters(sz.Width, Direction.Horizontal), PixelsToMillimiters(sz.Height, Direction.Vertical));
        }

        /// <summary>
        /// Location and size are rounded separately, so the right and bottom edges can land a pixel
        /// away from where converting the far corner directly would put them.
        /// </summary>
        public Rectangle MillimitersToPixels(Rectangle rc)
        {
            return new Rectangle(MillimitersToPixels(rc.Location), MillimitersToPixels(rc.Size));
        }

        public Rectangle PixelsToMillimiters(Rectangle rc)
        {
            return new Rectangle(PixelsToMillimiters(rc.Location), PixelsToMillimiters(rc.Size));
        }

        public Point[] MillimitersToPixels(Point[] pts)
        {
            Point[] result = new Point[pts.Length];
            for (int i = 0; i < pts.Length; i++)
            {
                result[i] = MillimitersToPixels(pts[i]);
            }
            return result;
        }

        /// <summary>
        /// All three fields are floats, so the memberwise copy shares nothing with this instance.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
