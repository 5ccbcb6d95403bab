using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelleDor.Baseline.GUI.Common
{
    /// <summary>
    /// Rounded rectangles for the charts: the outline as a path, and fills whose corners can be
    /// rounded on the left side, the right side or both.
    /// </summary>
    public static class PaintHelper
    {
        public static GraphicsPath GetRoundedRectangle(Rectangle rect, int radius)
        {
            return GetRoundedRectangle(rect, radius, true, true);
        }

        /// <summary>
        /// The corner arcs are clamped to half the rectangle, so a small rectangle gets a capsule
        /// rather than crossing arcs; a side that is not rounded keeps square corners.
        /// </summary>
        private static GraphicsPath GetRoundedRectangle(Rectangle rect, int radius, bool leftRound, bool rightRound)
        {
            GraphicsPath path = new GraphicsPath();
            int diameter = System.Math.Min(2 * radius, System.Math.Min(rect.Width, rect.Height));
            if (diameter <= 0)
            {
                path.AddRectangle(rect);
                return path;
            }
            if (rightRound)
            {
                path.AddArc(rect.Right - diameter, rect.Top, diameter, diameter, 270, 90);
                path.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0, 90);
            }
            else
            {
                path.AddLine(rect.Right, rect.Top, rect.Right, rect.Bottom);
            }
            if (leftRound)
            {
                path.AddArc(rect.Left, rect.Bottom - diameter, diameter, diameter, 90, 90);
                path.AddArc(rect.Left, rect.Top, diameter, diameter, 180, 90);
            }
            else
            {
                path.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Top);
            }
            path.CloseFigure();
            return path;
        }

        public static void FillRoundedRectangle(Graphics g, Brush brush, Rectangle rect, int radius)
        {
            using (GraphicsPath path = GetRoundedRectangle(rect, radius))
            {
                g.FillPath(brush, path);
            }
        }

        public static void FillRoundedRectangleWithAntiAliasedCurves(Graphics g, Brush brush, Rectangle rect, int radius)
        {
            FillRoundedRectangleWithAntiAliasedCurves(g, brush, rect, radius, true, true);
        }

        /// <summary>
        /// Fills with anti-aliasing for the curves and restores the caller's smoothing mode.
        /// </summary>
        public static void FillRoundedRectangleWithAntiAliasedCurves(Graphics g, Brush brush, Rectangle rect, int radius, bool leftRound, bool rightRound)
        {
            SmoothingMode previous = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = GetRoundedRectangle(rect, radius, leftRound, rightRound))
            {
                g.FillPath(brush, path);
            }
            g.SmoothingMode = previous;
        }
    }
}
