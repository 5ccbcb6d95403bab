using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Selledor.Baseline.GUI.Common.FunctionDefinition;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Turns one function into a line path that spans the given rectangle: the function's first
    /// X and Y map to the rectangle's left and bottom, the last ones to its right and top, so a
    /// function that finishes in the top right corner ends there.
    /// </summary>
    public static class FunctionDrawer
    {
        public static GraphicsPath DrawFunction(IFunctionDefinition function, Color color, Rectangle rect, float penWidth)
        {
            GraphicsPath path = new GraphicsPath();
            if (!function.CanBeDrawn())
                return path;
            double firstX = function.GetFirstX(), lastX = function.GetLastX();
            double firstY = function.GetFirstY(), lastY = function.GetLastY();
            bool vertically = function.DrawVertically();
            // One sample per pixel along the axis the function is walked on, at least two.
            int steps = Math.Max(2, vertically ? Math.Abs(rect.Height) : Math.Abs(rect.Width));
            PointF[] points = new PointF[steps + 1];
            for (int i = 0; i <= steps; i++)
            {
                double t = (double)i / steps;
                double x, y;
                if (vertically)
                {
                    y = firstY + t * (lastY - firstY);
                    x = function.GetXFromY(y);
                }
                else
                {
                    x = firstX + t * (lastX - firstX);
                    y = function.GetYFromX(x);
                }
                points[i] = new PointF(
                    (float)(rect.Left + Scale(x, firstX, lastX) * rect.Width),
                    (float)(rect.Bottom - Scale(y, firstY, lastY) * rect.Height));
            }
            if (function.FinishInTopRightCorner())
                points[steps] = new PointF(rect.Right, rect.Top);
            path.AddLines(points);
            return path;
        }

        private static double Scale(double value, double first, double last)
        {
            return last == first ? 0 : (value - first) / (last - first);
        }
    }
}
