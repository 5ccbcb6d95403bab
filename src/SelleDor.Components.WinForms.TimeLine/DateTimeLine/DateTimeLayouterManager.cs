/*
 * Chooses a concrete hour, day, month or year layouter for a zoom level expressed as seconds per
 * pixel. Zooming in halves and zooming out doubles the current layouter's value; CanZoomIn and
 * CanZoomOut report whether an exact match exists, while ZoomIn, ZoomOut and FitZoomTo clamp
 * out-of-range values to the finest or coarsest layouter.
 */
using System;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
    class DateTimeLayouterManager : ITimeLineLayouterManager
    {
        public bool CanZoomIn(TimeLineInterval interval, TimeLineLayouter currentLayouter)
        {
            return (LayouterForSecondsPerPixel(interval, SecondsPerPixelOf(currentLayouter) / 2) != null);
        }

        public bool CanZoomOut(TimeLineInterval interval, TimeLineLayouter currentLayouter)
        {
            return (LayouterForSecondsPerPixel(interval, SecondsPerPixelOf(currentLayouter) * 2) != null);
        }

        public TimeLineLayouter ZoomIn(TimeLineInterval interval, TimeLineLayouter currentLayouter)
        {
            return SafeLayouterForSecondsPerPixel(interval, SecondsPerPixelOf(currentLayouter) / 2);
        }

        public TimeLineLayouter ZoomOut(TimeLineInterval interval, TimeLineLayouter currentLayouter)
        {
            return SafeLayouterForSecondsPerPixel(interval, SecondsPerPixelOf(currentLayouter) * 2);
        }

        public TimeLineLayouter FitZoomTo(TimeLineInterval interval, TimeLineLayouter currentLayouter, int iWidth, ITimeLinePoint from, ITimeLinePoint to)
        {
            // Whole seconds divided by the width; a zero width throws DivideByZeroException. The
            // seconds are counted in a long, so that a span of many decades does not overflow.
            long lSeconds = (long)Math.Abs((((DateTimePoint)from).DateTime - ((DateTimePoint)to).DateTime).TotalSeconds);
            // E.g. a span of 10 days over 800 pixels gives 864,000 / 800 = 1080 s/px, which
            // selects the 12-hour layouter at 40 pixels per span.
            int iSecondsPerPixel = (int)Math.Min(Int32.MaxValue, lSeconds / iWidth);
            return SafeLayouterForSecondsPerPixel(interval, iSecondsPerPixel);
        }

        private int SecondsPerPixelOf(TimeLineLayouter layouter)
        {
            // Throws InvalidCastException unless the layouter is a DateTimeLayouter.
            return ((DateTimeLayouter)layouter).SecondsPerPixel;
        }

        private TimeLineLayouter SafeLayouterForSecondsPerPixel(TimeLineInterval interval, int iSecondsPerPixel)
        {
            // Anything finer than 60 s/px, including zero or negative values, falls back to
            // one-hour spans of 60 pixels.
            if (iSecondsPerPixel < 60) return new HourLayouter(interval, 1, 60);
            TimeLineLayouter layouter = LayouterForSecondsPerPixel(interval, iSecondsPerPixel);
            // No match only happens above the coarsest range, so the fallback is five-year spans
            // of 30 pixels.
            if (layouter == null) return new YearLayouter(interval, 5, 30);
            return layouter;
        }

        private TimeLineLayouter LayouterForSecondsPerPixel(TimeLineInterval interval, int iSecondsPerPixel)
        {
            // Units are tried finest first and the first fit wins; the ranges adjoin from 60 up to
            // 5,256,000 s/px, so every value in that band finds a layouter.
            int[] hours = { 1, 2, 4, 6, 8, 12 };
            for (int i = 0; i < hours.Length; i++)
            {
                int iSizeInPixels = SpanSizeForSecondsPerPixel(hours[i], 1, iSecondsPerPixel);
                if (iSizeInPixels > 0) return new HourLayouter(interval, hours[i], iSizeInPixels);
            }

            for (int i = 1; i <= 15; i++)
            {
                int iSizeInPixels = SpanSizeForSecondsPerPixel(i, 24, iSecondsPerPixel);
                if (iSizeInPixels > 0) return new DayLayouter(interval, i, iSizeInPixels);
            }

            for (int i = 1; i <= 11; i++)
            {
                int iSizeInPixels = SpanSizeForSecondsPerPixel(i, 30 * 24, iSecondsPerPixel);
                if (iSizeInPixels > 0) return new MonthLayouter(interval, i, iSizeInPixels);
            }

            for (int i = 1; i <= 5; i++)
            {
                int iSizeInPixels = SpanSizeForSecondsPerPixel(i, (365 * 24), iSecondsPerPixel);
                if (iSizeInPixels > 0) return new YearLayouter(interval, i, iSizeInPixels);
            }
            return null;
        }

        private int SpanSizeForSecondsPerPixel(int iUnitCount, int iUnitMultiplier, int iSecondsPerPixel)
        {
            int iMinumumPixelsPerScaleMarker = 60;
            int iMinimumPixelsPerPixelsPerMinute = 30;
            // Units are in hours, with months taken as 30 days and years as 365.
            int iSecondsOfSpan = iUnitCount * iUnitMultiplier * 60 * 60;
            int iMinimum = iSecondsOfSpan / iMinumumPixelsPerScaleMarker;
            int iMaximum = iSecondsOfSpan / iMinimumPixelsPerPixelsPerMinute;

            // Accepts only values that make one span 30 to 60 pixels wide; e.g. one hour (3600 s)
            // accepts 60 to 120 s/px, and 90 s/px gives 40 pixels.
            if (iMinimum <= iSecondsPerPixel && iSecondsPerPixel <= iMaximum) return (iSecondsOfSpan / iSecondsPerPixel);
            return -1;
        }
    }
}
