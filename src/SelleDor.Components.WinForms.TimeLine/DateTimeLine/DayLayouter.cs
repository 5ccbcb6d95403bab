/*
 * Day-scale layouter. Markers fall at midnight every iDays days, counted from Day0. Day0 is the
 * date NextWeekDay returns for Monday, starting from the reference point's midnight. Day numbers
 * are whole days relative to Day0 and are negative before it. From these numbers the layouter
 * finds markers, the next marker to the right and which markers get captions. Weekend backgrounds
 * are produced only while a span covers at most seven days.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
	//layouter

	class DayLayouter : DateTimeLayouter
	{
		int iDays = 1;

		public DayLayouter(TimeLineInterval interval, int iDays, int iSpanSize)
		{
			this.iDays = iDays;
			this.SpanSizeInPixels = iSpanSize;
			// Integer arithmetic truncates. Example: iDays=1 and iSpanSize=40 give 86400/40 = 2160
			// seconds per pixel, while iSpanSize=7 gives 12342. An iSpanSize of 0 throws
			// DivideByZeroException.
			this.SecondsPerPixel = iDays * 24*60*60 / iSpanSize;
			SetReferencePoint(interval.ReferencePoint);
		}

		public override List<BackgroundSpan> BackgroundsForPixelInterval(TimeLineInterval interval, int iPixelLeft, int iPixelRight)
		{
            // Wider spans get no weekend shading at all.
            if (iDays > 7
                ) return new List<BackgroundSpan>();
			
			TimeLineInterval intervalToLeft = IntervalForPixel(iPixelLeft);
			TimeLineInterval intervalToRight = IntervalForPixel(iPixelRight);

			TimeLineInterval calculatedInterval =  new TimeLineInterval(intervalToLeft.LeftLimit, intervalToRight.RightLimit);

			
			DateTime leftDate = ((DateTimePoint)calculatedInterval.LeftLimit).DateTime;
			DateTime rightDate = ((DateTimePoint)calculatedInterval.RightLimit).DateTime;

			List<DayOfWeek> weekendDays = new List<DayOfWeek>();
			weekendDays.Add(DayOfWeek.Saturday);
			weekendDays.Add(DayOfWeek.Sunday);
			
			List<BackgroundSpan> backgroundSpans = new List<BackgroundSpan>();
			
			DateTime currentDay = NextWeekDay(leftDate, weekendDays);

			// Each pass emits one span from a weekend day to the following Monday, clipped to the
			// requested pixel range. The next pass starts from the next weekend day after that
			// Monday.
			while(  leftDate <= currentDay  && currentDay <= rightDate )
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
			// Only midnight points get captions. Every 2nd marker is labeled when spans are at
			// least 45 px wide, otherwise every 4th. Example: iDays=1 with 30 px spans labels days
			// 0, 4 and 8 counted from Day0.
			if (dateTime.Hour == 0)
				if (DayNumberFor(dateTime) % (iDays*(this.SpanSizeInPixels >= 45 ? 2 : 4)) == 0)
					return ToThreeLeters(dateTime.ToString("ddd")) + " " + dateTime.ToString("%d") + " " + ToThreeLeters(dateTime.ToString("MMM"));
			return "";
		}

		public override string EndCaptionFor(ITimeLinePoint point)
		{
			return ((DateTimePoint)point).DateTime.ToShortDateString();
		}

		public override ITimeLinePointPainter PainterForTimePoint(ITimeLinePoint point)
		{
			// The checks run in order: today's midnight, then the first of a month, then Monday,
			// then the default painter.
			if (point.EqualsTo(new DateTimePoint(DateTime.Today)))
				return DateTimePainters.Today;
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			if (dateTime.Day == 1)
				return DateTimePainters.FirstOfMonth;
            if (((DateTimePoint)point).DateTime.DayOfWeek == DayOfWeek.Monday)
				return DateTimePainters.Monday;
			return DateTimePainters.Default;
		}

		//private helper methods

		private DateTimePoint Day0
		{
			get{ return new DateTimePoint(NextWeekDay(ReferencePointAtMidnight.DateTime, DayOfWeek.Monday));}
		}

		/// <summary>
		/// Both values are midnights, so the difference is a whole number of days. Dates before
		/// Day0 give negative numbers.
		/// </summary>
		private int DayNumberFor(DateTime dateTime)
		{
			DateTime midnight = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0,0,0,0);
			return (int)(midnight - Day0.DateTime).TotalDays;
		}

		private DateTime DateTimeForDayNumber(int iDayNumber)
		{
			return Day0.DateTime.AddDays(iDayNumber);
		}

		protected override bool IsMarker(ITimeLinePoint point)
		{
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			return dateTime.Hour == 0 && dateTime.Minute == 0 && dateTime.Second == 0 && dateTime.Millisecond == 0 &&
				DayNumberFor(dateTime) % iDays == 0;
		}

		/// <summary>
		/// Rounds the day number up to the next multiple of iDays. C# division truncates toward
		/// zero, so for negative numbers iDayNumber/iDays is already the rounded-up value and no 1
		/// is added. Example: iDays=3 turns day 4 into (1+1)*3 = 6 and day -4 into (-1+0)*3 = -3. A
		/// day that is already a multiple moves on to the next one.
		/// </summary>
		protected override ITimeLinePoint NextMarkerAtRight(ITimeLinePoint point, bool bIncludeParameter)
		{
			if (bIncludeParameter && IsMarker(point)) return point;
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			int iDayNumber = DayNumberFor(dateTime);
			if (iDayNumber % iDays != 0)
				return new DateTimePoint(DateTimeForDayNumber(
                        ((iDayNumber/iDays) + (iDayNumber < 0 ? 0: 1)) * iDays
                    )
                );
			else return new DateTimePoint(DateTimeForDayNumber(((iDayNumber/iDays) + 1) * iDays));
		}
	}
}
