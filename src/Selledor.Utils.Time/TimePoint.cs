/*
 * Abstract base for points in time that are measured against a working calendar and can be
 * anchored to a base point. Subclasses supply the real date and how it moves; the base class
 * derives project day numbers by walking up the base chain and computes signed working-day
 * distances. Equality, hashing and ordering depend only on GetRealDate, so points of different
 * subclasses compare by date alone.
 */
using System;
using System.Linq;

namespace Selledor.Utils.Time
{
    public abstract class TimePoint : IComparable<TimePoint>
    {
        protected WorkingCalendar workingCalendar;
        protected bool isEndingDate;
        /// <summary>
        /// Anchor for project day numbering; a point without a base, or without a calendar, counts
        /// as day 0.
        /// </summary>
        protected TimePoint baseDate;

        public abstract DateTime GetRealDate();
        public abstract void AddDays(int days);
        public abstract void SubstractDays(int days);
        public abstract void AddWorkingDays(int days);
        public abstract void SetDate(DateTime date);
        public abstract TimePoint Clone();

        public bool IsEndingDate { get { return isEndingDate; } set { isEndingDate = value; } }
        public WorkingCalendar WorkingCalendar { get { return workingCalendar; } set { workingCalendar = value; } }
        public TimePoint BaseDate { get { return baseDate; } set { baseDate = value; } }
        public static TimePoint MinValue { get { return NegativeInfTimepoint.GetInstance(); } }
        public static TimePoint MaxValue { get { return PositiveInfTimepoint.GetInstance(); } }

        public TimePoint(WorkingCalendar calendar, TimePoint baseDate) : this(calendar, baseDate, false) { }
        public TimePoint(WorkingCalendar calendar, TimePoint baseDate, bool isEndingDate)
        {
            this.isEndingDate = isEndingDate;
            this.workingCalendar = calendar;
            this.baseDate = baseDate;
        }

        /// <summary>
        /// Works on a clone, so this point is unchanged. Ending mode adds one working day fewer, so
        /// adding 5 lands on the fifth working day itself instead of the day after it.
        /// </summary>
        public DateTime GetRealDateAdding(int workingdays, Mode mode)
        {
            TimePoint newTimePoint = this.Clone();
            if (mode == Mode.Starting)
                newTimePoint.AddWorkingDays(workingdays);
            else
                newTimePoint.AddWorkingDays(workingdays - 1);
            return newTimePoint.GetRealDate();
        }

        /// <summary>
        /// New points share this point's base, or use this point as their base when it has none.
        /// </summary>
        public TimePoint NewTimePoint(DateTime date)
        {
            if(baseDate != null)
                return new StaticTimePoint(date, workingCalendar, baseDate);
            return new StaticTimePoint(date, workingCalendar, this);
        }

        public TimePoint NewTimePoint(int workingDays)
        {
            if (baseDate != null)
                return new DynamicTimePoint(workingDays, workingCalendar, baseDate);
            return new DynamicTimePoint(workingDays, workingCalendar, this);
        }

        /// <summary>
        /// Recursive: the base's own number plus the calendar's working-day count between the
        /// base's real date and this point's real date.
        /// </summary>
        public virtual int AsProjectWorkingDay()
        {
            if (workingCalendar != null && baseDate != null)
                return baseDate.AsProjectWorkingDay() + workingCalendar.WorkingDaysCount(baseDate.GetRealDate(), this.GetRealDate());
            return 0;
        }

        public virtual int AsProjectDay()
        {
            // The cast truncates any partial day toward zero.
            if (workingCalendar != null && baseDate != null)
                return baseDate.AsProjectDay() + (int)(this.GetRealDate()- baseDate.GetRealDate()).TotalDays;
            return 0;
        }

        public int DistanceInWorkingDays(DateTime to, Mode mode)
        {
            // A zero-offset dynamic point wrapped around a static point at the target date.
            TimePoint tpTo = new DynamicTimePoint(0, NewTimePoint(to));
            int sign = 1;
            DateTime from = this.GetRealDate();    // tenuto conto dell'eventuale offset in giorni lavorativi
            DateTime toDate;

            if (mode == Mode.Starting)
                toDate = tpTo.GetRealDate();
            else
                toDate = tpTo.GetRealDateAdding(1, Mode.Starting);
        
            // The calendar always receives the earlier date first, and the sign is restored on the
            // result.
            if (from > toDate) // inverto in caso d'intervallo negativo i due timepoint
            {
                DateTime t = from;
                from = toDate;
                toDate = t;
                sign = -1;   // per segnalare che la distanza è negativa (da adesso a passato)
            }
            // Needs a non-null WorkingCalendar; the count itself comes from
            // WorkingCalendar.WorkingDaysCount.
            return this.WorkingCalendar.WorkingDaysCount(from, toDate) * sign;
        }

        public int DistanceInWorkingDays(DateTime to)
        {
            return this.DistanceInWorkingDays(to, Mode.Starting);
        }

        /// <summary>
        /// Points with the same real date are equal even when their anchors or subclasses differ,
        /// which keeps GetHashCode consistent with Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is TimePoint))
                return false;
            return GetRealDate().Equals(((TimePoint)obj).GetRealDate());
        }

        public override int GetHashCode()
        {
            return GetRealDate().GetHashCode();
        }

        public virtual int CompareTo(TimePoint other)
        {
            return this.GetRealDate().CompareTo(other.GetRealDate());
        }

        /// <summary>
        /// When either operand is null the result is false, so null is neither less than nor
        /// greater than any point.
        /// </summary>
        public static bool operator <(TimePoint a, TimePoint b)
        {
            if (a == null || b == null)
                return false;
            return a.CompareTo(b) < 0;
        }
        public static bool operator ==(TimePoint a, TimePoint b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.CompareTo(b) == 0;
        }
        public static bool operator >(TimePoint a, TimePoint b)
        {
            if (a == null || b == null)
                return false;
            return a.CompareTo(b) > 0;
        }
        public static bool operator !=(TimePoint a, TimePoint b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Starting treats a count as the start of a period; Ending treats it as the last day
        /// included.
        /// </summary>
        public enum Mode { Starting, Ending };
    }
}
