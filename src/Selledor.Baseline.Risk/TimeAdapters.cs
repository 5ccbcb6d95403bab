using Selledor.Utils.Time;
namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Converts TimePoints to an Integer number of Project Days (starting at 0).
    /// It respects the time origin contained in the project TimePointSystem agregate
    /// </summary>
    public class DurationTimeAdapter : ITimeAdapter
    {
        /// <summary>
        /// Virtual so an offset subclass can shift the origin.
        /// </summary>
        public virtual double GetDuration(TimePoint t) 
        {
            return t.AsProjectDay();
        }

        /// <summary>
        /// Returns project days spanned by the given working days starting at t.
        /// </summary>
        public double GetDuration(TimePoint t, int workingDays)
        {
           TimePoint nextDate = t.Clone();
           try
           {
               nextDate.AddWorkingDays(workingDays);
               return nextDate.AsProjectDay() - t.AsProjectDay();
           }
           catch (TimePointOutOfProjectRangeException)
           {
               // We assume an extension to the calendar marking the days after as working
               return workingDays;
           }
        }

        public double GetDuration(TimePoint t, long workingDays)
        {
            return GetDuration(t, (int)workingDays);
        }

        /// <summary>
        /// Fractions are truncated: 2.9 working days counts as 2.
        /// </summary>
        public double GetDuration(TimePoint t, double workingDays)
        {
            return GetDuration(t, (int)workingDays);
        }

        public double GetDuration(TimePoint t, decimal workingDays)
        {
            return GetDuration(t, (int)workingDays);
        }
    }

    public class OffsetDurationTimeAdapter : DurationTimeAdapter
    {
        double offset;
        public OffsetDurationTimeAdapter(TimePoint offsetDate)
            : base()
        {
            // The offset is fixed at construction; later durations are relative to offsetDate, so
            // it becomes day 0.
            this.offset = offsetDate.AsProjectDay();
        }

        public override double GetDuration(TimePoint t)
        {
            return base.GetDuration(t) - this.offset;
        }
    }

    /// <summary>
    /// Keeps time on Working Days. This handler takes the TimePointSystem's calendar into account.
    /// Every TimePoint is calculated relative to the project's calendar
    /// </summary>
    public class WorkingDaysTimeAdapter : ITimeAdapter
    {
        public double GetDuration(TimePoint t)
        {
            return t.AsProjectWorkingDay();
        }

        public double GetDuration(TimePoint t, int workingDays)
        {
            return GetDuration(t, (double)workingDays);
        }

        public double GetDuration(TimePoint t, long workingDays)
        {
            return GetDuration(t, (double)workingDays);
        }

        /// <summary>
        /// In working-day mode the count already is the duration, so t is ignored.
        /// </summary>
        public double GetDuration(TimePoint t, double workingDays)
        {
            return workingDays;
        }

        public double GetDuration(TimePoint t, decimal workingDays)
        {
            return GetDuration(t, (double)workingDays);
        }
    }
}
