/*
 * Gives a discrete time-line point a drawn extent and a hit-testable extent, both centred on its
 * Position, and tracks hover, end-hover, menu-selection and selection flags. Each flag setter
 * repaints only when the value actually changes. It does this by invalidating the point's drawn
 * bounds on the owning TimeLine, widened one pixel above and below the big marker. Drawing itself
 * is left to the supplied painter.
 */
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine
{
    public class DiscreteTimeLinePointRepresentation : AbstractDiscreteTimeLinePointRepresentation
    {
        private TimeLine timeLine;
        private DiscreteTimeLinePoint discretePoint;

        private ITimeLinePointPainter painter;

        private bool bHovered;
        private bool bHoveredEnd;
        private bool bMenuSelected;
        private bool bSelected;

        private int iDrawWidth;
        private int iSelectableWidth;

        public DiscreteTimeLinePointRepresentation(TimeLine timeLine, DiscreteTimeLinePoint discretePoint, ITimeLinePointPainter painter, int iWidth)
            : base(discretePoint)
        {
            this.timeLine = timeLine;
            this.discretePoint = discretePoint;
            this.painter = painter;

            this.iDrawWidth = iWidth;
            // Without a separate selectable width, the hit area equals the drawn width.
            this.iSelectableWidth = iDrawWidth;
        }

        public DiscreteTimeLinePointRepresentation(TimeLine timeLine, DiscreteTimeLinePoint discretePoint, ITimeLinePointPainter painter, int iWidth, int iSelectableWidth)
            : base(discretePoint)
        {
            this.timeLine = timeLine;
            this.discretePoint = discretePoint;
            this.painter = painter;

            this.iDrawWidth = iWidth;
            this.iSelectableWidth = iSelectableWidth;
        }

        private TimeLine TimeLine
        {
            get { return timeLine;}
        }

        public override int Width
        {
            get { return iDrawWidth; }
        }

        public override int SelectableWidth
        {
            get { return iSelectableWidth; }
        }

        public override Rectangle SelectableBounds(int iTop, int iBottom)
        {
            // A selectable width of zero returns an empty rectangle rather than a zero-width one,
            // so the point cannot be hit.
            if (iSelectableWidth == 0)
            {
                return Rectangle.Empty;
            }
            // The width is centred on Position with integer division. For example, Position 100
            // and SelectableWidth 7 give X 97, covering 97..103; top 10 and bottom 20 give height
            // 11, because both edges are inclusive.
            return new Rectangle(Position - SelectableWidth / 2, iTop, SelectableWidth, iBottom - iTop + 1);
        }

        public override Rectangle Bounds(int iTop, int iBottom)
        {
            // Uses the same centring as SelectableBounds but with the drawn width and no empty
            // case, so a zero width yields a zero-width rectangle at Position.
            return new Rectangle(Position - Width / 2, iTop, Width, iBottom - iTop + 1);
        }

        public override ITimeLinePointPainter Painter
        {
            get { return painter; }
        }

        public override bool Hovered
        {
            get { return bHovered; }
        }

        public override bool HoveredEnd
        {
            get { return bHoveredEnd; }
        }

        public override bool MenuSelected
        {
            get { return bMenuSelected; }
        }

        public override bool Selected
        {
            get { return bSelected; }
        }

        public override void Invalidate()
        {
            // The repaint region reaches one pixel past the big marker's top and bottom, and uses
            // the drawn width rather than the selectable width.
            this.TimeLine.InvalidateInTimeLineCoords(Bounds(timeLine.TimeLinePointBigMarkerTop - 1, timeLine.TimeLinePointBigMarkerBottom + 1));
        }

        internal override void Internal_SetHoveredValue(bool bValue)
        {
            // Returning early when the value is already set avoids a needless repaint.
            if (bValue == bHovered)
            {
                return;
            }

            bHovered = bValue;
            Invalidate();
        }

        internal override void Internal_SetHoveredEndValue(bool bValue)
        {
            if (bValue == bHoveredEnd)
            {
                return;
            }

            bHoveredEnd = bValue;
            Invalidate();
        }

        internal override void Internal_SetMenuSelectedValue(bool bValue)
        {
            if (bValue == bMenuSelected)
            {
                return;
            }

            bMenuSelected = bValue;
            Invalidate();
        }

        internal override void Internal_SetSelectedValue(bool bValue)
        {
            if (bValue == bSelected)
            {
                return;
            }

            bSelected = bValue;
            Invalidate();
        }
    }
}
