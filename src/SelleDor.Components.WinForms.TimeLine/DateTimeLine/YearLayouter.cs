/*
 * Year-scale layouter. Years are numbered relative to the reference point's year, and markers are
 * midnight on January 1. The next marker rounds up to a multiple of iYears counted from the
 * reference year. Pixel scaling assumes 360-day years, and no background spans are produced.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
	class YearLayouter : DateTimeLayouter
	{
		private DateTimePoint referencePoint;

		int iYears = 1;

		public YearLayouter(TimeLineInterval interval, int iYears, int iSpanSize)
		{
			this.iYears = iYears;
			this.SpanSizeInPixels = iSpanSize;
			// The product is computed in int: 31104000 per year, so iYears must stay below 70 for
			// it to fit.
			this.SecondsPerPixel = iYears * 12 * 30* 24*60*60 / iSpanSize;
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
				if (YearNumberFor(dateTime) % (iYears*(this.SpanSizeInPixels >= 45 ? 2 : 4)) == 0)
					return  dateTime.Year.ToString();
			return string.Empty;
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
			if (dateTime.Day == 1)
				if (((DateTimePoint)point).DateTime.Month == 1)
					return DateTimePainters.FirstOfMonth;
			return DateTimePainters.Default;
		}

		//private helper methods

		private DateTime FirstOfYear(DateTime dateTime)
		{
			return new DateTime(dateTime.Year, 1, 1, 0,0,0,0);
		}

		private int YearNumberFor(DateTime dateTime)
		{
			// Years before the reference year give negative numbers.
			return dateTime.Year - ReferencePointAtMidnight.DateTime.Year;
		}

		private DateTime DateTimeForYearNumber(int iYearNumber)
		{
			return new DateTime(ReferencePointAtMidnight.DateTime.Year + iYearNumber, 1, 1, 0,0,0,0);
		}

		protected override bool IsMarker(ITimeLinePoint point)
		{
			DateTime dateTime = ((DateTimePoint)point).DateTime;
			return dateTime == FirstOfYear(dateTime);
		}

		protected override ITimeLinePoint NextMarkerAtRight(ITimeLinePoint point, bool bIncludeParameter)
		{
			if (bIncludeParameter && IsMarker(point)) return point;
			int iYearNumber = YearNumberFor(((DateTimePoint)point).DateTime);
			// Example with iYears=5 and reference year 2020: 2023 (3) goes to (0+1)*5, which is
			// 2025. 2017 (-3) goes to (0+0)*5 = 0, which is 2020, because division truncates
			// toward zero. 2020 itself steps to 2025.
			if (iYearNumber % iYears != 0)
				return new DateTimePoint(DateTimeForYearNumber(
					((iYearNumber/iYears) + (iYearNumber < 0 ? 0 : 1)) * iYears));
			else return new DateTimePoint(DateTimeForYearNumber(iYearNumber + iYears));
		}

	}

}
