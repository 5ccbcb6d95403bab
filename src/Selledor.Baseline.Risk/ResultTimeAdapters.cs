/*
 * Adapters that turn risk results expressed in calendar days into a target time unit. The dummy
 * adapters pass durations and distributions through unchanged and differ only in the calculation
 * method they report. ToWorkingDaysResultTimeAdapter counts working days in its calendar from a
 * base date, converting the mean directly. It scales the variance by the share of working days
 * across the range between the distribution's 1st and 99th percentiles.
 */
using Selledor.Baseline.Risk.Result;
using Selledor.Utils.Statistics;
using Selledor.Utils.Time;
using System;
namespace Selledor.Baseline.Risk
{
    public abstract class DummyResultTimeAdapter : IResultTimeAdapter
    {
        TimePoint baseDate = null;
        public TimePoint BaseDate
        {
            get
            {
                return this.baseDate;
            }
            set
            {
                this.baseDate = value;
            }
        }

        WorkingCalendar calendar;
        public WorkingCalendar Calendar
        {
            get
            {
                return this.calendar;
            }
            set
            {
                this.calendar = value;
            }
        }

        #region IResultTimeAdapter Members
        public double AdaptDuration(double original)
        {
            return original;
        }
        public RiskDistribution AdaptDistribution(double mean, double variance)
        {
            // Standard deviation is the square root of the variance, so variance 9 gives 3.
            return new RiskDistribution(mean, Math.Sqrt(variance));
        }

        public RiskDistribution AdaptDistribution(RiskDistribution distribution)
        {
            return distribution;
        }

        #endregion

        public abstract CalculationMethod CalculationMethod();
    }

    public class DummyWdResultTimeAdapter : DummyResultTimeAdapter
    {
        public override CalculationMethod CalculationMethod()
        {
            return Baseline.Risk.Result.CalculationMethod.WorkingDays;
        }
    }

    public class DummynDurationResultTimeAdapter : DummyResultTimeAdapter
    {
        public override CalculationMethod CalculationMethod()
        {
            return Baseline.Risk.Result.CalculationMethod.Duration;
        }
    }

    /// <summary>
    /// Converts time from Duration format to normalized Working Days using a base date. 
    /// </summary>
    public class ToWorkingDaysResultTimeAdapter : IResultTimeAdapter
    {
        TimePoint baseDate;
        public TimePoint BaseDate
        {
            get
            {
                return this.baseDate;
            }
            set
            {
                this.baseDate = value;
            }
        }

        WorkingCalendar calendar;
        public WorkingCalendar Calendar
        {
            get
            {
                return this.calendar;
            }
            set
            {
                this.calendar = value;
            }
        }

        public ToWorkingDaysResultTimeAdapter(TimePoint baseDate, WorkingCalendar calendar)
        {
            this.baseDate = baseDate;
            this.calendar = calendar;
        }

        #region IResultTimeAdapter Members

        public double AdaptDuration(double original)
        {
            // Both baseDate and calendar must be set, unlike the dummy adapters, which use
            // neither.
            return this.calendar.WorkingDaysCount(this.baseDate.GetRealDate(), this.baseDate.GetRealDate().AddDays(original));
        }

        public RiskDistribution AdaptDistribution(double mean, double variance)
        {
            double calendarMean = mean;
            // Dates are truncated to midnight before counting, and calendarMean keeps the
            // calendar-day mean for the spread calculation below.
            mean = this.calendar.WorkingDaysCount(this.baseDate.GetRealDate().Date, this.baseDate.GetRealDate().AddDays(mean).Date);

            if (variance > 0)
            {
                // The 1st and 99th percentiles bound the range over which the working-day share is
                // measured.
                NormalDist nd = new NormalDist(calendarMean, variance);
                DateTime d1 = this.baseDate.GetRealDate().AddDays(nd.InvCDF(0.01)).Date;
                DateTime d2 = this.baseDate.GetRealDate().AddDays(nd.InvCDF(0.99)).Date;

                // Both percentiles land on the same date when the spread is too narrow to cross a
                // day boundary, and the variance then becomes zero.
                if (d1 >= d2) //Legacy support for duplicate milestones (Or maybe it is intended)
                {
                    variance = 0;
                }
                else
                {
                    double distr_dur = (d2 - d1).TotalDays;
                    double distr_wd_duration = this.calendar.WorkingDaysCount(d1, d2);
                    // The variance scales by the working-day fraction: a range of 14 calendar days
                    // with 10 working days turns variance 7 into 7 * 10 / 14 = 5.
                    variance = variance * distr_wd_duration / distr_dur;
                }
            }

            return new RiskDistribution(mean, Math.Sqrt(variance));
        }

        public RiskDistribution AdaptDistribution(RiskDistribution distribution)
        {
            return AdaptDistribution(distribution.Mean, distribution.Var);
        }

        public CalculationMethod CalculationMethod()
        {
            return Baseline.Risk.Result.CalculationMethod.WorkingDays;
        }

        #endregion
    }
}
