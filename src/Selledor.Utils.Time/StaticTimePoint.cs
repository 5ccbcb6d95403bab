/*
 * Implements the kinds of project time point. StaticTimePoint holds a fixed date, and
 * DynamicTimePoint holds a count of working days from a base point and works out its date from
 * that base on every read. The two infinity singletons mark the open ends of the time line. All
 * moves go through StaticTimePoint.ShiftDays and ShiftWorkingDays, which count every day when
 * there is no working calendar and turn the DateTime range error into
 * TimePointOutOfProjectRangeException. A dynamic point keeps a reference to its base rather than a
 * copy of its date, so moving the base moves every dynamic point built on it.
 */
using System;

namespace Selledor.Utils.Time
{
    /// <summary>
    /// A time point fixed to a date.
    /// </summary>
    public class StaticTimePoint : TimePoint
    {
        /// <summary>
        /// The date this point stands for, returned unchanged by GetRealDate and replaced by every
        /// move.
        /// </summary>
        private DateTime date;

        public StaticTimePoint(DateTime date, WorkingCalendar calendar, TimePoint baseDate)
            : base(calendar, baseDate)
        {
            this.date = date;
        }

        public StaticTimePoint(DateTime date, WorkingCalendar calendar)
            : this(date, calendar, null)
        {
        }

        /// <summary>
        /// Pins another point at the date it stands for now.
        /// </summary>
        public StaticTimePoint(TimePoint timePoint)
            : base(timePoint.WorkingCalendar, timePoint.BaseDate, timePoint.IsEndingDate)
        {
            // The date is read only once here, so later moves of the source point or its base
            // leave this copy where it was.
            this.date = timePoint.GetRealDate();
        }

        /// <summary>
        /// Has no calendar, so AddWorkingDays on such a point counts every day.
        /// </summary>
        public StaticTimePoint()
            : this(DateTime.Today, null, null)
        {
        }

        public DateTime Date
        {
            get { return this.date; }
            set { this.date = value; }
        }

        public override DateTime GetRealDate()
        {
            return this.date;
        }

        public override void AddDays(int days)
        {
            this.date = ShiftDays(this.date, days);
        }

        public override void SubstractDays(int days)
        {
            this.AddDays(-days);
        }

        public override void AddWorkingDays(int days)
        {
            this.date = ShiftWorkingDays(this.workingCalendar, this.date, days);
        }

        public override void SetDate(DateTime date)
        {
            this.date = date;
        }

        public override TimePoint Clone()
        {
            // The clone shares the calendar and base objects but holds its own date, so moving one
            // copy does not move the other.
            return new StaticTimePoint(this.date, this.workingCalendar, this.baseDate) { IsEndingDate = this.isEndingDate };
        }

        public override string ToString()
        {
            return this.date.ToString("yyyy-MM-dd");
        }

        internal static DateTime ShiftDays(DateTime date, int days)
        {
            try
            {
                // DateTime.AddDays throws ArgumentOutOfRangeException when the result passes
                // DateTime.MinValue or MaxValue, e.g. MaxValue moved by 1 day.
                return date.AddDays(days);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new TimePointOutOfProjectRangeException(date, days, e);
            }
        }

        /// <summary>
        /// Without a calendar every day counts as a working day.
        /// </summary>
        internal static DateTime ShiftWorkingDays(WorkingCalendar calendar, DateTime date, int days)
        {
            if (calendar == null)
            {
                return ShiftDays(date, days);
            }
            // Only the range error is translated; any other exception from the calendar passes
            // through unchanged.
            try
            {
                return calendar.AbsoluteDate(date, days);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new TimePointOutOfProjectRangeException(date, days, e);
            }
        }
    }

    /// <summary>
    /// A time point given as a number of working days after its base point.
    /// </summary>
    public class DynamicTimePoint : TimePoint
    {
        /// <summary>
        /// A signed offset in working days from the base point, read as calendar days when there is
        /// no calendar.
        /// </summary>
        private int projectDayNumber;

        public DynamicTimePoint(int projectDayNumber, WorkingCalendar calendar, TimePoint baseDate)
            : base(calendar, baseDate)
        {
            this.projectDayNumber = projectDayNumber;
        }

        /// <summary>
        /// Takes the calendar of its base point.
        /// </summary>
        public DynamicTimePoint(int projectDayNumber, TimePoint baseDate)
            : this(projectDayNumber, baseDate.WorkingCalendar, baseDate)
        {
        }

        public int ProjectDayNumber
        {
            get { return this.projectDayNumber; }
            set { this.projectDayNumber = value; }
        }

        public override DateTime GetRealDate()
        {
            // Recomputed from the base's current date on every call; e.g. with no calendar, a base
            // on day D and an offset of 3 give D plus 3 days.
            return StaticTimePoint.ShiftWorkingDays(this.workingCalendar, this.baseDate.GetRealDate(), this.projectDayNumber);
        }

        public override void AddDays(int days)
        {
            // Moves by calendar days through a real date, then SetDate turns the result back into
            // a working-day offset, so the point stays relative to its base.
            this.SetDate(StaticTimePoint.ShiftDays(this.GetRealDate(), days));
        }

        public override void SubstractDays(int days)
        {
            this.AddDays(-days);
        }

        public override void AddWorkingDays(int days)
        {
            // Changes only the offset; a move out of range shows up on the next GetRealDate, not
            // here.
            this.projectDayNumber += days;
        }

        /// <summary>
        /// Keeps the point dynamic: the date becomes the working days between the base and it.
        /// </summary>
        public override void SetDate(DateTime date)
        {
            DateTime from = this.baseDate.GetRealDate();
            // Without a calendar, the offset is the whole-day difference between the date parts,
            // e.g. a date 4 days after the base gives 4.
            int count = this.workingCalendar == null
                ? (int)(date.Date - from.Date).TotalDays
                : this.workingCalendar.WorkingDaysCount(from, date);
            this.projectDayNumber = date < from ? -count : count;
        }

        public override TimePoint Clone()
        {
            // Shares the base reference, so the clone still follows moves of the same base.
            return new DynamicTimePoint(this.projectDayNumber, this.workingCalendar, this.baseDate) { IsEndingDate = this.isEndingDate };
        }

        public override string ToString()
        {
            // Only the offset, which is the text a DYNAMIC TimePoint element carries.
            return this.projectDayNumber.ToString();
        }
    }

    /// <summary>
    /// The open start of the time line, before every date.
    /// </summary>
    public class NegativeInfTimepoint : TimePoint
    {
        /// <summary>
        /// Created once when the class is initialised and handed out by GetInstance, so every open
        /// start is the same object.
        /// </summary>
        private static readonly NegativeInfTimepoint instance = new NegativeInfTimepoint();

        private NegativeInfTimepoint()
            : base(null, null)
        {
        }

        public static NegativeInfTimepoint GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Fixed at DateTime.MinValue; every move below is ignored and Clone returns the instance
        /// itself, so the shared object never changes.
        /// </summary>
        public override DateTime GetRealDate() { return DateTime.MinValue; }
        public override void AddDays(int days) { }
        public override void SubstractDays(int days) { }
        public override void AddWorkingDays(int days) { }
        public override void SetDate(DateTime date) { }
        public override TimePoint Clone() { return this; }
        public override string ToString() { return "-Inf"; }
    }

    /// <summary>
    /// The open end of the time line, after every date.
    /// </summary>
    public class PositiveInfTimepoint : TimePoint
    {
        private static readonly PositiveInfTimepoint instance = new PositiveInfTimepoint();

        private PositiveInfTimepoint()
            : base(null, null)
        {
        }

        public static PositiveInfTimepoint GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Fixed at DateTime.MaxValue, with moves ignored and Clone returning the same instance, as
        /// for the open start.
        /// </summary>
        public override DateTime GetRealDate() { return DateTime.MaxValue; }
        public override void AddDays(int days) { }
        public override void SubstractDays(int days) { }
        public override void AddWorkingDays(int days) { }
        public override void SetDate(DateTime date) { }
        public override TimePoint Clone() { return this; }
        public override string ToString() { return "Inf"; }
    }

    /// <summary>
    /// A time point moved out of the range of dates it can stand for.
    /// </summary>
    [Serializable]
    public class TimePointOutOfProjectRangeException : Exception
    {
        /// <summary>
        /// Keeps the original range error as the inner exception and names the start date and the
        /// day count in the message.
        /// </summary>
        public TimePointOutOfProjectRangeException(DateTime date, int days, Exception inner)
            : base(String.Format("Moving {0:yyyy-MM-dd} by {1} days leaves the range of dates.", date, days), inner)
        {
        }
    }
}
