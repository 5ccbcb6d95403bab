using System;
using System.Collections.Generic;

namespace Selledor.Utils.Time
{
  /// <summary>
  /// Tells working days from days off: weekly days off, and single dates or intervals marked as
  /// working or non-working.
  /// </summary>
  public interface WorkingCalendar
  {
    bool IsWorkingDay(DateTime date);
    List<DateTime> WorkingDays(DateTime from, DateTime to);
    List<DateTime> NonWorkingDays(DateTime from, DateTime to);
    int WorkingDaysCount(DateTime from, DateTime to);
    int NonWorkingDaysCount(DateTime from, DateTime to);
    /// <summary>Calendar days from the date to the date the given working days later.</summary>
    int Distance(DateTime date, int workingDays);
    /// <summary>The date the given working days after (or before) the date.</summary>
    DateTime AbsoluteDate(DateTime date, int workingDays);
    ICollection<DateTime> DefinedNonWorkingDays();
    ICollection<DateTime> DefinedWorkingDays();
    ICollection<Interval<DateTime>> DefinedNonWorkingDaysAsIntervals();
    ICollection<Interval<DateTime>> DefinedWorkingDaysAsIntervals();
    ICollection<DayOfWeek> DefinedDaysOff();
    void AddDayOff(DayOfWeek day);
    void RemoveDayOff(DayOfWeek day);
    void AddAsWorkingDay(DateTime date);
    void AddAsWorkingDay(Interval<DateTime> date);
    void AddAsNonWorkingDay(DateTime date);
    void AddAsNonWorkingDay(Interval<DateTime> date);
    void Clean();
  }

  public interface WorkingCalendarFactory
  {
    WorkingCalendar NewCalendar();
  }

  public delegate bool MinimalDistance<T>(T a, T b);

  public delegate T NextValue<T>(T value);

  public delegate T PreviousValue<T>(T value);
}
