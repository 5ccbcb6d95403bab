/*
 * Two ITimeLinePointPainter implementations that draw a time-line point in one color. Both pick
 * the alpha from the point's state: 255 when it is hovered, hovered at its end or menu-selected,
 * otherwise 128. DateTimePainter fills the point's bounds. DateTimeAttributeMarkerPainter draws a
 * dotted vertical line when the point is idle and fills the bounds when it is hovered. Each call
 * creates its own pen and brush and disposes them before returning.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
    public class DateTimePainter : ITimeLinePointPainter
    {
        private Color color;
        private bool bAll;

        /// <summary>
        /// Default painter: gray, with bAll left false.
        /// </summary>
        public DateTimePainter()
        {
            this.color = Color.Gray;
        }

        public DateTimePainter(Color color, bool bAll)
        {
            this.color = color;
            this.bAll = bAll;
        }

        public void PaintTimeLinePoint(Graphics grfx, int iTop, int iBottom, int iInnerTop, int iInnerBottom, 
            AbstractDiscreteTimeLinePointRepresentation timeLinePoint)
        {
            Brush brush = new SolidBrush(
                Color.FromArgb(timeLinePoint.Hovered || timeLinePoint.HoveredEnd || timeLinePoint.MenuSelected ? 255 : 128, color));

            Pen pen = new Pen(
                Color.FromArgb(timeLinePoint.Hovered || timeLinePoint.HoveredEnd || timeLinePoint.MenuSelected ? 255 : 128, color));            

            Rectangle rect = timeLinePoint.Bounds(iInnerTop, iInnerBottom);
            
            // Idle look: the fill is narrowed and framed with lines at the top and bottom; when
            // hovered, the full bounds are filled instead.
            if (!timeLinePoint.Hovered && !timeLinePoint.HoveredEnd)
            {
                // Example: bounds at X=10 with Width=6 give a fill at X=11 with Width=4; the lines
                // then run from x=10 to x=15, one pixel wider than the fill on the left.
                rect.Width -= 2;
                rect.X += 1;
                grfx.FillRectangle(brush, rect);
                grfx.DrawLine(pen, rect.Left - 1, rect.Top, rect.Right, rect.Top);
                // Rectangle.Bottom is exclusive, so Bottom - 1 is the last row inside the
                // rectangle.
                grfx.DrawLine(pen, rect.Left - 1, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
            }
            else
                grfx.FillRectangle(brush, rect);

            pen.Dispose();
            brush.Dispose();
        }
    }

    public class DateTimeAttributeMarkerPainter : ITimeLinePointPainter
    {
        private Color color;

        public DateTimeAttributeMarkerPainter()
        {
            this.color = Color.Black;
        }

        public DateTimeAttributeMarkerPainter(Color color)
        {
            this.color = color;
        }

        public void PaintTimeLinePoint(Graphics grfx, int iTop, int iBottom, int iInnerTop, int iInnerBottom, 
            AbstractDiscreteTimeLinePointRepresentation timeLinePoint)
        {
            Brush brush = new SolidBrush(
                Color.FromArgb(timeLinePoint.Hovered || timeLinePoint.HoveredEnd || timeLinePoint.MenuSelected ? 255 : 128, color));

            Pen pen = new Pen(
                Color.FromArgb(timeLinePoint.Hovered || timeLinePoint.HoveredEnd || timeLinePoint.MenuSelected ? 255 : 128, color));

            pen.DashStyle = DashStyle.Dot;

            Rectangle rect = timeLinePoint.Bounds(iInnerTop, iInnerBottom);

            // Idle markers are a dotted line at the point's pixel position, running from iInnerTop
            // to one pixel below iInnerBottom.
            if (!timeLinePoint.Hovered && !timeLinePoint.HoveredEnd)
                grfx.DrawLine(pen, timeLinePoint.Position, iInnerTop, 
                    timeLinePoint.Position, iInnerBottom + 1);
            else
                grfx.FillRectangle(brush, rect);

            pen.Dispose();
            brush.Dispose();
        }
    }
}
