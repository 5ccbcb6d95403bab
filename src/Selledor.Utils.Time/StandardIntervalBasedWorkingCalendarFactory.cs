/*
 * Creates a new interval-based calendar with Saturday and Sunday as weekly days off; each call
 * returns its own instance.
 */
using System;

namespace Selledor.Utils.Time
{
  public class StandardIntervalBasedWorkingCalendarFactory: WorkingCalendarFactory
  {
    public WorkingCalendar NewCalendar()
    {
      IntervalBasedWorkingCalendar cal = new IntervalBasedWorkingCalendar();
      cal.AddDayOff(DayOfWeek.Saturday);
      cal.AddDayOff(DayOfWeek.Sunday);
      return cal;
    }
  }
}
