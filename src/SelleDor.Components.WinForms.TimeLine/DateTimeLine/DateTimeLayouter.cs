/*
 * Converts between pixel columns and DateTimePoints using a reference point at pixel 0 and a whole
 * number of seconds per pixel; subclasses decide where scale markers fall.
 * PositionsForPixelInterval walks markers across a pixel range through IsMarker and
 * NextMarkerAtRight, placing each with PixelPositionForTimePoint. SetReferencePoint must run
 * before any conversion, as the conversions read ReferencePoint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SelleDor.Components.WinForms.TimeLine.Properties;
using Selledor.Utils.Time;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
    public abstract class DateTimeLayouter : TimeLineLayouter
    {
        private int iSecondsPerPixel;
        private int iSpanSizeInPixels;
        private DateTimePoint referencePoint;

        protected abstract Boolean IsMarker(ITimeLinePoint point);
        protected abstract ITimeLinePoint NextMarkerAtRight(ITimeLinePoint point, Boolean bIncludeParameter);

        public int SecondsPerPixel
        {
            set { iSecondsPerPixel = value; }
            get { return iSecondsPerPixel; }
        }

        public int SpanSizeInPixels
        {
            set { iSpanSizeInPixels = value; }
            get { return iSpanSizeInPixels; }
        }

        public DateTimePoint ReferencePoint
        {
            get { return referencePoint; }
        }

        public DateTimePoint ReferencePointAtMidnight
        {
            // Keeps the reference date and drops its time of day.
            get { return new DateTimePoint(new DateTime(ReferencePoint.DateTime.Year, ReferencePoint.DateTime.Month, ReferencePoint.DateTime.Day, 0, 0, 0, 0)); }
        }

        public override void SetReferencePoint(ITimeLinePoint referencePoint)
        {
            // Throws InvalidCastException for any point that is not a DateTimePoint.
            this.referencePoint = (DateTimePoint)referencePoint;
        }

        public override Dictionary<int, ITimeLinePoint> PositionsForPixelInterval(TimeLineInterval interval, int iPixelLeft, int iPixelRight)
        {
            Dictionary<int, ITimeLinePoint> result = new Dictionary<int, ITimeLinePoint>();
            TimeLineInterval fromInterval = IntervalForPixel(iPixelLeft);
            TimeLineInterval toInterval = IntervalForPixel(iPixelRight);
            TimeLineInterval usedInterval = new TimeLineInterval(fromInterval.LeftLimit, toInterval.RightLimit);
            // Starts at the left limit if it is already a marker, otherwise at the first marker to
            // its right.
            ITimeLinePoint p = IsMarker(fromInterval.LeftLimit) ? fromInterval.LeftLimit : NextMarkerAtRight(fromInterval.LeftLimit, true);
            // The right end is excluded; Dictionary.Add throws ArgumentException if two markers
            // map to the same pixel.
            while (usedInterval.Contains(p, true, false))
            {
                result.Add(PixelPositionForTimePoint(p), p);
                p = NextMarkerAtRight(p, false);
            }
            return result;
        }

        public override int PixelPositionForTimePoint(ITimeLinePoint point)
        {
            // Infinite points map to the int extremes so they sort beyond any real pixel.
            if (point.IsNegativeInfinite) return Int32.MinValue;
            else if (point.IsPositiveInfinite) return Int32.MaxValue;
            return PixelPositionForTimePoint(((DateTimePoint)point).DateTime);
        }

        public override TimeLineInterval IntervalForPixel(int iPixel)
        {
            // Pixel i spans from reference + i*SecondsPerPixel to reference +
            // (i+1)*SecondsPerPixel, e.g. pixel 2 at 60 s/px covers seconds 120 to 180.
            return new TimeLineInterval(ReferencePoint.Plus(new DateTimeDistance(SafeTimeSpan(iPixel))), ReferencePoint.Plus(new DateTimeDistance(SafeTimeSpan(iPixel + 1))));
        }

        private TimeSpan SafeTimeSpan(int iPixel)
        {
            TimeSpan resultTimeSpan = new TimeSpan();
            // Multiplied in long so large pixel counts do not overflow int.
            long iSeconds = (long)iPixel * iSecondsPerPixel;
            long[] divisors = { 1, 60, 3600, 60 * 60 * 24 };
            int index = 0;
            Boolean bEnd = false;
            while (!bEnd)
            {
                long q = iSeconds / divisors[index];
                // Tries seconds first, then coarser units until the quotient fits TimeSpan's int
                // argument; e.g. 3,000,000,000 s exceeds int, so 50,000,000 minutes is used, and
                // any remainder in a coarser unit is dropped.
                if (iPixel >= 0 && q >= Int32.MaxValue || iPixel < 0 && q < Int32.MinValue || index >= (divisors.Length - 1))
                {
                    ++index;
                }
                else
                {
                    bEnd = true;
                    switch (index)
                    {
                        case 0:
                            resultTimeSpan = new TimeSpan(0, 0, 0, (int)q);
                            break;
                        case 1:
                            resultTimeSpan = new TimeSpan(0, 0, (int)q, 0);
                            break;
                        case 2:
                            resultTimeSpan = new TimeSpan(0, (int)q, 0, 0);
                            break;
                        case 3:
                            resultTimeSpan = new TimeSpan((int)q, 0, 0, 0);
                            break;
                    }
                }
            }
            return resultTimeSpan;
        }

        protected int PixelPositionForTimePoint(DateTime date)
        {
            Double dDistance = (date - ReferencePoint.DateTime).TotalSeconds;
            // Truncates toward zero before dividing; the final int cast also truncates, e.g. at 60
            // s/px both +90.5 s and -90.5 s land on pixels 1 and -1.
            if (dDistance < 0) dDistance = Math.Ceiling(dDistance);
            else dDistance = Math.Floor(dDistance);
            return (int)(dDistance / iSecondsPerPixel);
        }

        protected String ToThreeLeters(String str)
        {
            if (str == String.Empty) return String.Empty;
            // Upper-cases the first character and keeps up to two more as they are: "monday" gives
            // "Mon", "a" gives "A".
            return str.ToUpper().Substring(0, 1) + str.Substring(1, Math.Max(0, Math.Min(str.Length - 1, 2)));
        }

        protected DateTime NextWeekDay(DateTime currentDateTime, DayOfWeek dow)
        {
            List<DayOfWeek> dows = new List<DayOfWeek>();
            dows.Add(dow);
            return NextWeekDay(currentDateTime, dows);
        }

        protected DateTime NextWeekDay(DateTime currentDateTime, IList<DayOfWeek> dows)
        {
            // A matching day is returned with its time unchanged; otherwise the result is midnight
            // of the next matching day, e.g. Wednesday 15:00 with Monday gives the following
            // Monday 00:00.
            if (dows.Contains(currentDateTime.DayOfWeek)) return currentDateTime;
            DateTime next = currentDateTime.AddDays(1.0);
            next = new DateTime(next.Year, next.Month, next.Day);
            while (!dows.Contains(next.DayOfWeek))
            {
                next = next.AddDays(1.0);
            }
            return next;
        }
    }

    static class DateTimePainters
    {
        /// <summary>
        /// Each getter builds a new painter on every access, so two reads are never the same
        /// object.
        /// </summary>
        public static DateTimePainter Default
        {
            get { return new DateTimePainter(Color.FromArgb(158, 158, 158), false); }
        }

        public static DateTimePainter Today
        {
            get { return new DateTimePainter(Color.Red, true); }
        }

        public static DateTimePainter Monday
        {
            get { return new DateTimePainter(Color.FromArgb(221, 123, 19), true); }
        }

        public static DateTimePainter FirstOfMonth
        {
            get { return new DateTimePainter(Color.FromArgb(16, 166, 81), true); }
        }
    }
}
