/*
 * Corners turns a point outline into an ordered list of straight and curved pieces in its
 * constructor. Execute then appends those pieces to a GraphicsPath in order, skipping any whose
 * Visible is false, so each piece's end is the next piece's start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.PathManager.Utils
{
    /// <summary>
    /// Rounds the corners of an outline: each corner is cut back by the radius along both edges
    /// (at most half an edge) and joined by a curve through the corner. The outline is closed
    /// when its last point repeats its first.
    /// </summary>
    internal class Corners
    {
        private readonly List<CornersItem> items = new List<CornersItem>();

        public Corners(Point[] points, int radius)
        {
            // Only arrays of more than two points can count as closed, so a two-point array with
            // equal ends stays open.
            bool closed = points.Length > 2 && points[0] == points[points.Length - 1];
            int count = closed ? points.Length - 1 : points.Length;
            // With under two usable points no items are built, and Execute adds nothing.
            if (count < 2)
            {
                return;
            }
            // With a closed outline every point is a corner; with an open one the ends are not.
            PointF first = closed ? CutBack(points[0], points[count - 1], radius) : points[0];
            PointF current = first;
            for (int i = closed ? 0 : 1; i < (closed ? count : count - 1); i++)
            {
                Point corner = points[i];
                PointF before = CutBack(corner, points[(i - 1 + count) % count], radius);
                PointF after = CutBack(corner, points[(i + 1) % count], radius);
                // On a closed outline, the first corner's cut-back point is already where drawing
                // starts, so a leading line would have zero length.
                if (!(closed && i == 0))
                {
                    items.Add(new Line(current, before));
                }
                items.Add(new Curve(before, corner, after));
                current = after;
            }
            // A closed outline returns to first, the start of the first curve.
            items.Add(new Line(current, closed ? first : (PointF)points[count - 1]));
        }

        private static PointF CutBack(Point corner, Point other, int radius)
        {
            float dx = other.X - corner.X;
            float dy = other.Y - corner.Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            // Coincident points would divide by zero, so the corner itself is returned.
            if (length == 0)
            {
                return corner;
            }
            // With radius 10 and an edge 40 long, cut is 10/40 = 0.25, which is 10 units along the
            // edge. With an edge 12 long, cut is min(10, 6)/12 = 0.5, the edge's midpoint.
            float cut = Math.Min(radius, length / 2) / length;
            return new PointF(corner.X + dx * cut, corner.Y + dy * cut);
        }

        public void Execute(GraphicsPath path)
        {
            foreach (CornersItem item in items)
            {
                if (item.Visible)
                {
                    item.addToPath(path);
                }
            }
        }

        private class Line : CornersItem
        {
            private readonly PointF from;
            private readonly PointF to;

            public Line(PointF from, PointF to)
            {
                this.from = from;
                this.to = to;
            }

            public override void addToPath(GraphicsPath path)
            {
                path.AddLine(from, to);
            }
        }

        private class Curve : CornersItem
        {
            private readonly PointF from;
            private readonly PointF corner;
            private readonly PointF to;

            public Curve(PointF from, PointF corner, PointF to)
            {
                this.from = from;
                this.corner = corner;
                this.to = to;
            }

            public override void addToPath(GraphicsPath path)
            {
                // Both control points sit on the corner, so the curve leaves and meets each edge
                // along that edge's direction.
                path.AddBezier(from, corner, corner, to);
            }
        }
    }
}
