/*
 * Hour-scale layouter. Markers fall on whole clock hours that are multiples of iHours, counted
 * from each midnight rather than from the reference point. Weekend backgrounds are always
 * produced. Midnights are captioned with the date, and other hours are captioned with the time at
 * every second marker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
	//layouter

	class HourLayouter : DateTimeLayouter
	{
		int iHours = 4;

		public HourLayouter(TimeLineInterval interval, int iHours, int iSpanSize)
		{
			this.iHours = iHours;
			this.SpanSizeInPixels = iSpanSize;
			// Example: iHours=4 with 60 px spans gives 14400/60 = 240 seconds per pixel; the
			// integer division truncates.
			this.SecondsPerPixel = iHours * 60 *60 / SpanSizeInPixels;
			
			SetReferencePoint(interval.ReferencePoint);
		}

		public override List<BackgroundSpan> BackgroundsForPixelInterval(TimeLineInterval interval, int iPixelLeft, int iPixelRight)
		{
			TimeLineInterval intervalToLeft = IntervalForPixel(iPixelLeft);
			TimeLineInterval intervalToRight = IntervalForPixel(iPixelRight);

			TimeLineInterval calculatedInterval = new TimeLineInterval(intervalToLeft.LeftLimit, intervalToRight.RightLimit);

			DateTime leftDate = ((DateTimePoint)calculatedInterval.LeftLimit).DateTime;
			DateTime rightDate = ((DateTimePoint)calculatedInterval.RightLimit).DateTime;

			List<DayOfWeek> weekendDays = new List<DayOfWeek>();
			weekendDays.Add(DayOfWeek.Saturday);
			weekendDays.Add(DayOfWeek.Sunday);

			List<BackgroundSpan> backgroundSpans = new List<BackgroundSpan>();

			DateTime currentDay = NextWeekDay(leftDate, weekendDays);

			while (leftDate <= currentDay && currentDay <= rightDate)
			{
				BackgroundSpan backgroundSpan = new BackgroundSpan();

				backgroundSpan.Color = WeekEndDayBackgroundColor1;
				backgroundSpan.Color2 = WeekEndDayBackgroundColor2;

				backgroundSpan.Left = Math.Max(iPixelLeft, PixelPositionForTimePoint(currentDay));
				DateTime nextDay = NextWeekDay(currentDay, DayOfWeek.Monday);
				backgroundSpan.Right = Math.Min(iPixelRight, PixelPositionForTimePoint(nextDay));

				backgroundSpans.Add(backgroundSpan);

				currentDay = NextWeekDay(nextDay, weekendDays);
			}

			return backgroundSpans;
		}

		public override string CaptionFor(ITimeLinePoint point, Rectangle rect, Font font)
		{
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			if (dateTime.Hour == 0)
				return ToThreeLeters(dateTime.ToString("ddd"))  +" " + dateTime.ToString("%d") + " " + ToThreeLeters(dateTime.ToString("MMM"));
			// Also requires at least 2*iHours to remain before midnight. Example: with iHours=4,
			// hours 8 and 16 are labeled. With iHours=5, only hour 10 is labeled, because 20
			// leaves just 4 hours.
			if (dateTime.Hour % (iHours * 2) == 0 && 24 - dateTime.Hour >= iHours * 2)
				return dateTime.ToShortTimeString();
			return "";
		}

		public override string EndCaptionFor(ITimeLinePoint point)
		{
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			// The time is appended only when iHours is at most 4.
			return dateTime.ToShortDateString() + (iHours <= 4 ? ", " + ((DateTimePoint)point).DateTime.ToShortTimeString() : "");
		}

		public override ITimeLinePointPainter PainterForTimePoint(ITimeLinePoint point)
		{
			if (point.EqualsTo(new DateTimePoint(DateTime.Today)))
				return DateTimePainters.Today;
			// Midnights use the FirstOfMonth painter on this scale.
			if (((DateTimePoint)point).DateTime.Hour == 0)
				return DateTimePainters.FirstOfMonth;
			return DateTimePainters.Default;
		}

		protected override bool IsMarker(ITimeLinePoint point)
		{
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			return dateTime.Hour % iHours == 0 && dateTime.Minute == 0 && dateTime.Second == 0 && dateTime.Millisecond == 0;
		}

		protected override ITimeLinePoint NextMarkerAtRight(ITimeLinePoint point, bool bIncludeParameter)
		{
			if (bIncludeParameter && IsMarker(point)) return point;
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			// Steps forward iHours and then truncates down to a multiple of iHours within that
			// day, dropping minutes and seconds. Example: with iHours=4, 09:30 gives 13:30 and
			// then 12:00. With iHours=5, 22:00 gives 03:00 the next day and then 00:00, so the
			// counting restarts at each midnight.
			DateTime newDateTime = dateTime.AddHours(iHours);
			return new DateTimePoint(new DateTime(newDateTime.Year, newDateTime.Month, newDateTime.Day, newDateTime.Hour - newDateTime.Hour % iHours, 0, 0, 0));
		}
	}
}
