/*
 * Marks a date range in the project calendar as working or non-working days, building an Interval
 * from the From and To values when the command runs.
 */
using System;
using System.Linq;

using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel.Commands
{
    public class DefineWorkingCalendarIntervalBpmCommand :BpmCommand
    {
        #region Constructors

        public DefineWorkingCalendarIntervalBpmCommand(bool isWorkingDay, DateTime from, DateTime to)
        {
            this.isWorkingDay = isWorkingDay;
            this.from = from;
            this.to = to;
        }

        /// <summary>
        /// Single-date form: From and To are both set to date, so a date D yields the interval from
        /// D to D.
        /// </summary>
        public DefineWorkingCalendarIntervalBpmCommand(bool isWorkingDay, DateTime date)
        {
            this.isWorkingDay = isWorkingDay;
            this.from = date;
            this.to = date;
        }
        #endregion

        #region Parameters

        private bool isWorkingDay;
        public bool IsWorkingDay
        {
            get { return isWorkingDay; }
            set { isWorkingDay = value; }
        }

        private DateTime from;
        public DateTime From
        {
            get { return from; }
            set { from = value; }
        }

        private DateTime to;
        public DateTime To
        {
            get { return to; }
            set { to = value; }
        }

        #endregion

        /// <summary>
        /// The interval is built from the fields at execution time, so changing From, To or
        /// IsWorkingDay after construction changes what is added; the method always returns true.
        /// </summary>
        protected override bool ExecuteInternal()
        {
            if (isWorkingDay)
            {
                Project.Calendar.AddAsWorkingDay(new Interval<DateTime>(from, to));
            }
            else
            {
                Project.Calendar.AddAsNonWorkingDay(new Interval<DateTime>(from, to));
            }

            return true;
        }
    }
}
