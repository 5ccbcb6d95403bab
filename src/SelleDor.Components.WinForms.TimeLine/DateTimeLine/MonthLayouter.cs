/*
 * Month-scale layouter. Months are numbered absolutely as Year*12 + Month - 1. Markers are
 * midnight on the first of a month, and the next marker rounds up to a multiple of iMonths in that
 * numbering. Pixel scaling assumes 30-day months, and no background spans are produced.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
	class MonthLayouter : DateTimeLayouter
	{
		private int iMonths = 1;

		public MonthLayouter(TimeLineInterval interval, int iMonths, int iSpanSize)
		{
			this.iMonths = iMonths;
			this.SpanSizeInPixels = iSpanSize;
			// Example: iMonths=1 with 50 px spans gives 2592000/50 = 51840 seconds per pixel. The
			// product is computed in int.
			this.SecondsPerPixel = iMonths *30*24*60*60 / iSpanSize;
			SetReferencePoint(interval.ReferencePoint);
		}

		public override List<BackgroundSpan> BackgroundsForPixelInterval(TimeLineInterval interval, int iPixelLeft, int iPixelRight)
		{
			return new List<BackgroundSpan>();
		}

		public override string CaptionFor(ITimeLinePoint point, Rectangle rect, Font font)
		{
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			if (dateTime.Hour == 0 && dateTime.Day == 1)
				if (MonthNumberFor(dateTime) % (iMonths*(this.SpanSizeInPixels >= 45 ? 2 : 4)) == 0)
					return ToThreeLeters(dateTime.ToString("MMM")) + " " + dateTime.Year.ToString();
			return "";
		}

		public override string EndCaptionFor(ITimeLinePoint point)
		{
			return ((DateTimePoint)point).DateTime.ToShortDateString();
		}

		public override ITimeLinePointPainter PainterForTimePoint(ITimeLinePoint point)
		{
			if (point.EqualsTo(new DateTimePoint(DateTime.Today)))
				return DateTimePainters.Today;
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			// Today's midnight first; otherwise only January 1 gets the FirstOfMonth painter.
			if (dateTime.Day == 1)
				if (((DateTimePoint)point).DateTime.Month == 1)
					return DateTimePainters.FirstOfMonth;
			return DateTimePainters.Default;
		}

		//private helper methods

		private DateTime FirstOfMonth(DateTime dateTime)
		{
			return new DateTime(dateTime.Year, dateTime.Month, 1, 0,0,0,0);
		}

		private int MonthNumberFor(DateTime dateTime)
		{
			return dateTime.Year * 12  + (dateTime.Month - 1);
		}

		/// <summary>
		/// Inverse of MonthNumberFor. Example: 24290 gives year 2024, month 3.
		/// </summary>
		private DateTime DateTimeForMonthNumber(int iMonthNumber)
		{
			return new DateTime(iMonthNumber / 12, iMonthNumber % 12 + 1, 1, 0,0,0,0);
		}

		protected override bool IsMarker(ITimeLinePoint point)
		{
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			return dateTime == FirstOfMonth(dateTime);
		}

		protected override ITimeLinePoint NextMarkerAtRight(ITimeLinePoint point, bool bIncludeParameter)
		{
			if (bIncludeParameter && IsMarker(point)) return point;
			int iMonthNumber = MonthNumberFor(((DateTimePoint)point).DateTime);
			// Example: iMonths=3. February 2024 (24289) rounds up to 24291, which is April.
			// January (24288) is already a multiple and steps to 24291 as well. So does January
			// 15, because only the month number is used.
			if (iMonthNumber % iMonths != 0) 
				return new DateTimePoint(DateTimeForMonthNumber(
					((iMonthNumber/iMonths) + (iMonthNumber < 0 ? 0 : 1)) * iMonths));
			else return new DateTimePoint(DateTimeForMonthNumber(iMonthNumber + iMonths));
		}

	}
}
