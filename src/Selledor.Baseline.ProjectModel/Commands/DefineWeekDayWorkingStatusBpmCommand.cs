/*
 * Marks one day of the week as a working day or a day off in the project calendar, as chosen by
 * the two constructor values.
 */
using System;

using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel.Commands
{
    public class DefineWeekDayWorkingStatusBpmCommand : BpmCommand
    {
        private bool isWorkingDay;
        public bool IsWorkingDay
        {
            get { return isWorkingDay; }
            set { isWorkingDay = value; }
        }

        private DayOfWeek dayOfWeek;
        public DayOfWeek DayOfWeek
        {
            get { return dayOfWeek; }
            set { dayOfWeek = value; }
        }

        public DefineWeekDayWorkingStatusBpmCommand(bool isWorkingDay, DayOfWeek dayOfWeek)
        {
            this.isWorkingDay = isWorkingDay;
            this.dayOfWeek = dayOfWeek;
        }

        protected override bool ExecuteInternal()
        {
            if(isWorkingDay)
            {
                // Any exception from RemoveDayOff is discarded, so the working branch always
                // returns true.
                try
                {
                    Project.Calendar.RemoveDayOff(dayOfWeek);
                }
                catch {}
            }
            else
            {
                // Not wrapped, so any exception from AddDayOff reaches the caller.
                Project.Calendar.AddDayOff(dayOfWeek);
            }

            return true;
        }
    }
}
