/*
 * Implements time-line point and distance arithmetic over DateTime, with separate types for plus
 * and minus infinity. A finite point first checks whether the other point is infinite and then
 * casts it to DateTimePoint. Passing any other ITimeLinePoint implementation therefore throws
 * InvalidCastException. A point minus a point gives a distance, and a point plus a distance gives
 * a point. Infinities absorb finite values. An infinite point is never equal to anything, itself
 * included.
 */
using System;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
	// DateTimePoint

	public class DateTimePoint : ITimeLinePoint
	{
		private DateTime dateTime;

		public DateTimePoint(DateTime dateTime)
		{
			this.dateTime = dateTime;
		}

		public DateTime DateTime
		{
			get { return dateTime;}
		}
		/// <summary>
		/// Uses the current culture's short date and short time formats, joined by ", ".
		/// </summary>
		public override string ToString()
		{
			return dateTime.ToShortDateString() +  ", " + dateTime.ToShortTimeString();
		}

        /// <summary>
        /// Only another DateTimePoint can be equal. GetHashCode hashes the same DateTime, so equal
        /// points hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            DateTimePoint other = obj as DateTimePoint;
            if (other == null) return false;
            return EqualsTo(other);
        }

        public override int GetHashCode()
        {
            return this.DateTime.GetHashCode();
        }

		#region ITimeLinePoint Members
		/// <summary>
		/// +infinity is above every finite point and -infinity below every finite point; only a
		/// finite argument reaches the cast.
		/// </summary>
		public bool GreaterThan(ITimeLinePoint point)
		{
			if (point.IsPositiveInfinite) return false;
			if (point.IsNegativeInfinite) return true;
			return this.dateTime > ((DateTimePoint)point).DateTime;
		}

		public bool SmallerThan(ITimeLinePoint point)
		{
			if (point.IsPositiveInfinite) return true;
			if (point.IsNegativeInfinite) return false;
			return dateTime < ((DateTimePoint)point).DateTime;
		}

		/// <summary>
		/// Against an infinite point EqualsTo is false, so the result there is simply GreaterThan.
		/// </summary>
		public bool GreaterOrEqualsThan(ITimeLinePoint point)
		{
			return GreaterThan(point) || EqualsTo(point);
		}

		public bool SmallerOrEqualsThan(ITimeLinePoint point)
		{
			return SmallerThan(point) || EqualsTo(point);
		}

		/// <summary>
		/// Checking the infinity flags first keeps the cast from running on a
		/// DateTimeInfinitePoint.
		/// </summary>
		public bool EqualsTo(ITimeLinePoint point)
		{
			return !point.IsPositiveInfinite && !point.IsNegativeInfinite && dateTime == ((DateTimePoint)point).DateTime;
		}

		/// <summary>
		/// A finite point minus +infinity gives a negative infinite distance, and minus -infinity a
		/// positive one.
		/// </summary>
		public ITimeLineDistance Minus(ITimeLinePoint point)
		{
			if (point.IsPositiveInfinite) return new DateTimeInfiniteDistance(false);
			if (point.IsNegativeInfinite) return new DateTimeInfiniteDistance(true);

			return new DateTimeDistance(dateTime - ((DateTimePoint)point).DateTime);
		}

		/// <summary>
		/// An infinite distance gives an infinite point of the same sign. A finite sum outside
		/// DateTime's range throws ArgumentOutOfRangeException.
		/// </summary>
		public ITimeLinePoint Plus(ITimeLineDistance distance)
		{
			if (distance.IsPositiveInfinite) return new DateTimeInfinitePoint(true);
			if (distance.IsNegativeInfinite) return new DateTimeInfinitePoint(false);

			return new DateTimePoint(dateTime + ((DateTimeDistance)distance).TimeSpan);
		}

		public bool IsPositiveInfinite  {	get {return false;		}	}

		public  bool IsNegativeInfinite  {	get {return false;	}	}

		public  bool IsInfinite {	get {return false;	}	}
		#endregion
	}

	// DateTimeInfinitePoint

	public class DateTimeInfinitePoint : ITimeLinePoint
	{
		private bool bPositive;

		public DateTimeInfinitePoint(bool bPositive)
		{
			this.bPositive = bPositive;
		}

        /// <summary>
        /// Always false, even for the same instance. Equals-based lookups such as List.Contains
        /// never find an infinite point.
        /// </summary>
        public override bool Equals(object obj)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return 0;
        }

		#region ITimeLinePoint Members

		/// <summary>
		/// The answer depends only on this point's sign and ignores the argument, so +infinity
		/// counts as greater even than another +infinity.
		/// </summary>
		public bool GreaterThan(ITimeLinePoint point)
		{
			return IsPositiveInfinite;
		}

        public bool SmallerThan(ITimeLinePoint point)
        {
            return IsNegativeInfinite;
        }

        /// <summary>
        /// Matches GreaterThan because an infinite point never equals anything.
        /// </summary>
        public bool GreaterOrEqualsThan(ITimeLinePoint point)
        {
            return IsPositiveInfinite;
        }

        public bool SmallerOrEqualsThan(ITimeLinePoint point)
        {
            return IsNegativeInfinite;
        }

        public bool EqualsTo(ITimeLinePoint point)
        {
            return false;
        }

        /// <summary>
        /// +infinity minus anything stays positive; -infinity minus anything stays negative.
        /// </summary>
        public ITimeLineDistance Minus(ITimeLinePoint distance)
        {
            if (this.IsPositiveInfinite) return new DateTimeInfiniteDistance(true);
            else
                return new DateTimeInfiniteDistance(false);
        }

        /// <summary>
        /// +infinity stays positive unless the distance is -infinity, and -infinity stays negative
        /// unless the distance is +infinity. Example: +infinity plus a finite distance stays
        /// +infinity, while +infinity plus -infinity gives -infinity.
        /// </summary>
        public ITimeLinePoint Plus(ITimeLineDistance distance)
        {
            if (this.IsPositiveInfinite) return new DateTimeInfinitePoint(!distance.IsNegativeInfinite);
            else
                return new DateTimeInfinitePoint(distance.IsPositiveInfinite);
        }

        public bool IsPositiveInfinite
        {
            get { return bPositive; }
        }

        public bool IsNegativeInfinite
        {
            get { return !IsPositiveInfinite; }
        }

        public bool IsInfinite
        {
            get { return true; }
        }

        #endregion
	}

	// DateTimeDistance

	public class DateTimeDistance : ITimeLineDistance
	{
		/// <summary>
		/// Finite distance; the span is negative when the first point lies before the second.
		/// </summary>
		private TimeSpan span;

		public DateTimeDistance(TimeSpan span)
		{
			this.span = span;
		}

		public TimeSpan TimeSpan
		{
			get{ return span;}
		}

		public bool IsPositiveInfinite {	get {return false;	}	}

		public bool IsNegativeInfinite   {	get {return false;	}	}
	}

	// DateTimeInfiniteDistance
	public class DateTimeInfiniteDistance : ITimeLineDistance
	{
		/// <summary>
		/// false means -infinity; there is no finite state.
		/// </summary>
		private bool bPositive;

		public DateTimeInfiniteDistance(bool bPositive)
		{
			this.bPositive = bPositive;
		}

		public bool IsPositiveInfinite
		{
			get { return bPositive; }
		}

		public bool IsNegativeInfinite
		{
			get { return !IsPositiveInfinite; }
		}
	}
}
