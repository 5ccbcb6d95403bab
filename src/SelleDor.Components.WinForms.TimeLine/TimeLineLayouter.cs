/*
 * Abstract base that maps time points to pixel positions and back and supplies captions, painters
 * and background spans for drawing. It also carries four background colours, two for weekdays and
 * two for weekend days, as plain properties with no logic.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine
{
    /// <summary>
    /// Hides the type from COM clients of the assembly.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class TimeLineLayouter
    {
        /// <summary>
        /// Unset colours hold default(Color), which is Color.Empty.
        /// </summary>
        private Color colorWeekEndDayBackground1;
        private Color colorWeekEndDayBackground2;
        private Color colorWeekDayBackground1;
        private Color colorWeekDayBackground2;

        /// <summary>
        /// In the date-time layouters this must be called before any pixel or interval conversion.
        /// </summary>
        public abstract void SetReferencePoint(ITimeLinePoint referencePoint);
        [System.Runtime.InteropServices.ComVisible(false)]
        public abstract List<BackgroundSpan> BackgroundsForPixelInterval(TimeLineInterval interval, int iPixelLeft, int iPixelRight);
        [System.Runtime.InteropServices.ComVisible(false)]
        public abstract Dictionary<int, ITimeLinePoint> PositionsForPixelInterval(TimeLineInterval interval, int iPixelLeft, int iPixelRight);
        public abstract String CaptionFor(ITimeLinePoint point, Rectangle rect, Font font);
        public abstract String EndCaptionFor(ITimeLinePoint point);
        /// <summary>
        /// Inverse of IntervalForPixel: a point inside that pixel's interval should map back to the
        /// same pixel.
        /// </summary>
        public abstract int PixelPositionForTimePoint(ITimeLinePoint point);
        public abstract TimeLineInterval IntervalForPixel(int iPixel);
        public abstract ITimeLinePointPainter PainterForTimePoint(ITimeLinePoint point);

        public Color WeekDayBackgroundColor1
        {
            get { return colorWeekDayBackground1; }
            set { colorWeekDayBackground1 = value; }
        }
        public Color WeekDayBackgroundColor2
        {
            get { return colorWeekDayBackground2; }
            set { colorWeekDayBackground2 = value; }
        }
        public Color WeekEndDayBackgroundColor1
        {
            get { return colorWeekEndDayBackground1; }
            set { colorWeekEndDayBackground1 = value; }
        }
        public Color WeekEndDayBackgroundColor2
        {
            get { return colorWeekEndDayBackground2; }
            set { colorWeekEndDayBackground2 = value; }
        }
    }
}
