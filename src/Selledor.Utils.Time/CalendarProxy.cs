/*
 * Forwards every WorkingCalendar call to the calendar held in proxiedCalendar and returns its
 * result unchanged, whether the call is a query or a change. The proxy keeps no state of its own.
 * Changes such as AddDayOff therefore land in the wrapped instance and are seen by anyone else
 * holding it. Setting ProxiedCalendar sends all later calls to the new calendar.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Utils.Time
{
 /// <summary>
 /// Simple proxy class for working calendars.
 /// It is easily extensible by inheritance to add features
 /// it can also be used to create calendar views, just inherit
 /// from it and overwrite the calendar.
 /// </summary>
 public class CalendarProxy : WorkingCalendar
 {
  /// <summary>
  /// Target of every forwarded call. Nothing checks it for null, so a null target makes each call
  /// throw NullReferenceException.
  /// </summary>
  private WorkingCalendar proxiedCalendar;

  /// <summary>
  /// Replacing the target copies no days off or defined days across; from then on the proxy reports
  /// whatever the new calendar holds.
  /// </summary>
  public WorkingCalendar ProxiedCalendar
  {
   get { return proxiedCalendar; }
   set { proxiedCalendar = value; }
  }

  /// <summary>
  /// The calendar reference is stored as given, so the proxy and the caller share one instance.
  /// </summary>
  public CalendarProxy(WorkingCalendar calendar)
  {
   this.proxiedCalendar = calendar;
  }

  public bool IsWorkingDay( DateTime date )
  {
   return proxiedCalendar.IsWorkingDay(date);
  }

  public List<DateTime> WorkingDays( DateTime from, DateTime to )
  {
   return proxiedCalendar.WorkingDays(from, to);
  }

  public List<DateTime> NonWorkingDays( DateTime from, DateTime to )
  {
   return proxiedCalendar.NonWorkingDays(from, to);
  }

  public int WorkingDaysCount( DateTime from, DateTime to )
  {
   return proxiedCalendar.WorkingDaysCount(from, to);
  }

  public int Distance( DateTime date, int workingDays )
  {
   return proxiedCalendar.Distance(date, workingDays);
  }

  public DateTime AbsoluteDate( DateTime date, int workingDays )
  {
   return proxiedCalendar.AbsoluteDate(date, workingDays); ;
  }

  public System.Collections.Generic.ICollection<DateTime> DefinedNonWorkingDays()
  {
   return proxiedCalendar.DefinedNonWorkingDays();
  }

  public System.Collections.Generic.ICollection<DateTime> DefinedWorkingDays()
  {
   return proxiedCalendar.DefinedWorkingDays();
  }

  public System.Collections.Generic.ICollection<Interval<DateTime>> DefinedNonWorkingDaysAsIntervals()
  {
   return proxiedCalendar.DefinedNonWorkingDaysAsIntervals();
  }

  public System.Collections.Generic.ICollection<Interval<DateTime>> DefinedWorkingDaysAsIntervals()
  {
   return proxiedCalendar.DefinedWorkingDaysAsIntervals();
  }

  public System.Collections.Generic.ICollection<DayOfWeek> DefinedDaysOff()
  {
   return proxiedCalendar.DefinedDaysOff();
  }

  public void AddDayOff( DayOfWeek day )
  {
   proxiedCalendar.AddDayOff(day);
  }

  public void RemoveDayOff( DayOfWeek day )
  {
   proxiedCalendar.RemoveDayOff(day);
  }

  public void AddAsWorkingDay( DateTime date )
  {
   proxiedCalendar.AddAsWorkingDay(date);
  }

  public void AddAsWorkingDay( Interval<DateTime> date )
  {
   proxiedCalendar.AddAsWorkingDay(date);
  }

  public void AddAsNonWorkingDay( DateTime date )
  {
   proxiedCalendar.AddAsNonWorkingDay(date);
  }

  public void AddAsNonWorkingDay( Interval<DateTime> date )
  {
   proxiedCalendar.AddAsNonWorkingDay(date);
  }

  public int NonWorkingDaysCount( DateTime from, DateTime to )
  {
   return proxiedCalendar.NonWorkingDaysCount(from, to);
  }

  /// <summary>
  /// Clears the wrapped calendar itself, so every other holder of that instance loses its days off
  /// and defined days too.
  /// </summary>
  public void Clean()
  {
   proxiedCalendar.Clean();
  }
 }
}
