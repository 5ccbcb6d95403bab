/*
 * Decides whether each date is a working day from three sources: a list of recurring weekly days
 * off, a set of explicit working-day intervals and a set of explicit non-working-day intervals.
 * Listing, counting and date arithmetic all go through IsWorkingDay. The Add methods pass dates
 * through Timestamp.ToUTC and remove a date from one explicit set before adding it to the other.
 * WorkingDaysCount loops day by day over short spans; over longer spans it counts weekly days off
 * arithmetically and corrects the result with the explicit intervals. AbsoluteDate calls it
 * repeatedly to refine a guessed target date.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Utils.Time
{
  public class IntervalBasedWorkingCalendar : WorkingCalendar
  {
    /// <summary>
    /// Recurring days of the week that are off unless a date is explicitly marked as working.
    /// </summary>
    private List<DayOfWeek> weekend;
    private IntervalSet<DateTime> workingDays;
    private IntervalSet<DateTime> nonWorkingDays;
    /// <summary>
    /// Treats two dates as adjacent when b falls on the calendar day after a, whatever the time of
    /// day.
    /// </summary>
    private MinimalDistance<DateTime> datetimeMinimalDistance = delegate (DateTime a, DateTime b)
      {
        TimeSpan ts = (b.Date-a.Date);
        return ts.Days > 0 && ts.Days <= 1;
      };

    /// <summary>
    /// Step delegates move one whole day; both interval sets are built with this same trio.
    /// </summary>
    private NextValue<DateTime> datetimeNextValue = delegate(DateTime v)
    {
      return v.AddDays(1);
    };

    private PreviousValue<DateTime> datetimePreviousValue = delegate(DateTime v)
    {
      return v.AddDays(-1);
    };

    public IntervalBasedWorkingCalendar()
    {
      this.weekend = new List<DayOfWeek>();
      this.workingDays = new IntervalSet<DateTime>(datetimeMinimalDistance, datetimeNextValue, datetimePreviousValue);
      this.nonWorkingDays = new IntervalSet<DateTime>(datetimeMinimalDistance, datetimeNextValue, datetimePreviousValue);
    }

    public bool IsWorkingDay(DateTime date)
    {
      // Lookups use the same date and UTC conversion as the Add methods, so that stored and
      // queried dates match whatever the time of day.
      date = Timestamp.ToUTC(date.Date);
      // Precedence is explicit working day, then explicit non-working day, then weekly day off; a
      // date matching none of them is a working day.
      if (workingDays.Contains(date))
        return true;
      if (nonWorkingDays.Contains(date))
        return false;

      if (weekend.Contains(date.DayOfWeek))
        return false;
      return true;
    }

    /// <summary>
    /// Scans the half-open range [from, to) after truncating both ends to dates and swapping them
    /// if reversed, so an equal pair returns an empty list.
    /// </summary>
    public List<DateTime> WorkingDays(DateTime from, DateTime to)
    {
      from = from.Date;
      to = to.Date;
      if (from > to)
      { DateTime temp = from; from = to; to = temp; }

      List<DateTime> result = new List<DateTime>();
      for (; from < to; from = from.AddDays(1))
      {
        if (IsWorkingDay(from))
          result.Add(from);
      }
      return result;
    }

    /// <summary>
    /// Uses the same range rules as WorkingDays and keeps the days that it would skip.
    /// </summary>
    public List<DateTime> NonWorkingDays(DateTime from, DateTime to)
    {
      List<DateTime> result = new List<DateTime>();
      from = from.Date;
      to = to.Date;
      if (from > to)
      { DateTime temp = from; from = to; to = temp; }

      for (; from < to; from = from.AddDays(1))
      {
        if (!IsWorkingDay(from))
          result.Add(from);
      }
      return result;
    }

    /// <summary>
    /// Returns the number of working days in [from, to) after both ends are moved forward to
    /// working days.
    /// </summary>
    public int WorkingDaysCount(DateTime from, DateTime to)
    {
      from = from.Date;
      to = to.Date;
      if (from > to)
      { DateTime temp = from; from = to; to = temp; }

      //Ajustamos al primer y último día hábil del rango para que no queden dias no hábiles al inicio y al fin del rango, 
      //de forma que no sea necesario prescindir de colocar estos días más adelante
      for (; !IsWorkingDay(from); from = from.AddDays(1)) ;
      // Both ends move forward only, and each loop ends only on reaching a working day.
      for (; !IsWorkingDay(to); to = to.AddDays(1)) ;

      TimeSpan span = (to - from);
      // Under ten days the direct loop is cheap; for example, a range from a Monday to the
      // Thursday after it makes three IsWorkingDay calls.
      if (span.TotalDays < 10)
        return SlowWorkingDaysCount(from, to);

      // The inclusive end is to minus one day, which matches the half-open range of the slow
      // count.
      Interval<DateTime> range = new Interval<DateTime>(from.Date, to.AddDays(-1));

      ICollection<Interval<DateTime>> nonWDays = nonWorkingDays.GetIntervalList();
      ICollection<Interval<DateTime>> wdays = workingDays.GetIntervalList();

      List<Interval<DateTime>> notWorkedIgnoredOffDaysIntervals = new List<Interval<DateTime>>();
      // Only stored intervals that Overlap the range are kept, each combined with it through the &
      // operator, and every day of the result is then counted.
      foreach (Interval<DateTime> i in nonWDays)
        if (i.Overlap(range))
          notWorkedIgnoredOffDaysIntervals.Add(range & i);

      // notWorkedDays counts every explicit non-working day in the range. Those that also fall on
      // a weekly day off are counted separately, because the weekly arithmetic below already
      // removes them.
      int notWorkedIgnoredOffDays = 0;
      int notWorkedDays = 0;
      foreach (Interval<DateTime> interval in notWorkedIgnoredOffDaysIntervals)
      {
        for (DateTime day = interval.Start.Date; day <= interval.End; day = day.AddDays(1))
        {
          if (weekend.Contains(day.DayOfWeek))
            notWorkedIgnoredOffDays++;
          notWorkedDays++;
        }
      }


      // Explicit working days that fall on a weekly day off are added back, since the weekly
      // arithmetic removes them.
      List<Interval<DateTime>> workedIgnoredOffDaysIntervals = new List<Interval<DateTime>>();
      foreach (Interval<DateTime> i in wdays)
        if (i.Overlap(range))
          workedIgnoredOffDaysIntervals.Add(range & i);

      int workedIgnoredOffDays = 0;
      foreach (Interval<DateTime> interval in workedIgnoredOffDaysIntervals)
      {
        for (DateTime day = interval.Start.Date; day <= interval.End; day = day.AddDays(1))
        {
          if (weekend.Contains(day.DayOfWeek))
            workedIgnoredOffDays++;
        }
      }

      int ndays = (int)(to - from).TotalDays;
      int offDays = 0;
      //heuristic
      foreach (DayOfWeek day in weekend)
      {
        int distance = DistanceToDayOfWeek(from, day);
        // Occurrences of a weekday in ndays days from from. For example, from a Monday with ndays
        // 14, Saturday is at distance 5, giving (14-5-1)/7+1 = 2 Saturdays, at offsets 5 and 12.
        if (ndays > distance)
          offDays += ((ndays - distance - 1) / 7) + 1;
      }
      // Calendar days, less weekly days off, less explicit non-working days, plus the two kinds of
      // weekly days off that were subtracted twice or overridden.
      int result = ndays - offDays - notWorkedDays + notWorkedIgnoredOffDays + workedIgnoredOffDays;
      return result;
    }

    public int NonWorkingDaysCount(DateTime from, DateTime to)
    {
      from = from.Date;
      to = to.Date;
      // Calendar days in [from, to) minus the working count, with no swap of reversed ends.
      return (int)(to - from).TotalDays - WorkingDaysCount(from, to);
    }

    public int Distance(DateTime date, int workingDays)
    {
      date = Timestamp.ToUTC(date);
      // Calendar-day length of the step that AbsoluteDate takes from date.
      return (int)(AbsoluteDate(date, workingDays) - date).TotalDays;
    }

    /// <summary>
    /// Finds the date that lies workingDays working days from date, forward or backward, after
    /// first moving date forward to a working day; zero returns that adjusted date.
    /// </summary>
    public DateTime AbsoluteDate(DateTime date, int workingDays)
    {
      date = Timestamp.ToUTC(date);
      //ajustamos a día hábil
      for (; !IsWorkingDay(date); date = date.AddDays(1)) ;

      // The first guess treats every day as working, so it can only fall short of the target,
      // never past it.
      DateTime guess = date.AddDays(workingDays);
      if (workingDays >= 0)
      {
        //Debe ser un día hábil
        for (; !IsWorkingDay(guess); guess = guess.AddDays(1)) ;
        int daysFound = WorkingDaysCount(date, guess);
        // Each working day still missing adds at least one calendar day. For example, from a
        // Friday with one working day and Saturday and Sunday off, the guess Saturday moves to
        // Monday, and [Fri, Mon) already holds one working day.
        while (daysFound < workingDays)
        {
          //Falta, vamos sumándole
          guess = guess.AddDays(workingDays - daysFound);
          daysFound = WorkingDaysCount(date, guess);
        }
        // Overshooting the target means the counts disagree.
        if (daysFound > workingDays)
           throw new Exception("Internal calendar error");
        for (; !IsWorkingDay(guess.Date); guess = guess.AddDays(1)) ;
      }
      else //workingDays < 0
      {
        //Debe ser un día hábil
        for (; !IsWorkingDay(guess); guess = guess.AddDays(-1)) ;
        // The backward case counts [guess, date) and moves guess earlier by the shortfall until
        // the count reaches the absolute target.
        int daysFound = WorkingDaysCount(guess, date);
        workingDays = Math.Abs(workingDays);
        while (daysFound < workingDays)
        {
          //Falta, vamos sumándole
          guess = guess.AddDays(daysFound - workingDays);
          daysFound = WorkingDaysCount(guess, date);
        }
        if (daysFound > workingDays)
          throw new Exception("Internal calendar error");
        // The result is moved forward to a working day.
        for (; !IsWorkingDay(guess.Date); guess = guess.AddDays(1)) ;
      }
      return guess;
    }

    /// <summary>
    /// Expands each stored non-working interval into one date per day, inclusive of both ends.
    /// </summary>
    public ICollection<DateTime> DefinedNonWorkingDays()
    {
      ICollection<Interval<DateTime>> ic = nonWorkingDays.GetIntervalList();
      List<DateTime> nwList = new List<DateTime>();

      foreach (Interval<DateTime> i in ic)
      {
        for (DateTime d = i.Start; d <= i.End; d = d.AddDays(1))
          nwList.Add(d.Date);
      }
      return nwList;
    }

    public ICollection<DateTime> DefinedWorkingDays()
    {
      ICollection<Interval<DateTime>> wd = workingDays.GetIntervalList();
      List<DateTime> wdays = new List<DateTime>();

      foreach (Interval<DateTime> i in wd)
      {
        for (DateTime d = i.Start; d <= i.End; d = d.AddDays(1))
          wdays.Add(d.Date);
      }
      return wdays;
    }

    /// <summary>
    /// Returns the stored intervals without expanding them into days.
    /// </summary>
    public ICollection<Interval<DateTime>> DefinedNonWorkingDaysAsIntervals()
    {
      return nonWorkingDays.GetIntervalList();
    }

    public ICollection<Interval<DateTime>> DefinedWorkingDaysAsIntervals()
    {
      return workingDays.GetIntervalList();
    }
    

    public ICollection<DayOfWeek> DefinedDaysOff()
    {
      // Read-only view, so callers change the days off only through AddDayOff and RemoveDayOff.
      return weekend.AsReadOnly();
    }

    public void AddDayOff(DayOfWeek day)
    {
      // A day already in the list is not added twice.
      if (!weekend.Contains(day))
        weekend.Add(day);
    }

    public void RemoveDayOff(DayOfWeek day)
    {
      if (weekend.Contains(day))
        weekend.Remove(day);
    }

    public void AddAsWorkingDay(DateTime date)
    {
      // Only a date that is currently non-working is changed. Clearing an explicit non-working
      // entry may be enough; otherwise the date is a weekly day off and gets an explicit working
      // entry.
      date = Timestamp.ToUTC(date.Date);
      //si es un día no hábil
      if (!IsWorkingDay(date))
      {
        if (nonWorkingDays.Contains(date))
          nonWorkingDays.RemoveInterval(new Interval<DateTime>(date, date));
        if (!IsWorkingDay(date))
          workingDays.AddInterval(new Interval<DateTime>(date, date));
      }
    }

    public void AddAsWorkingDay(Interval<DateTime> date)
    {
      //Si incluye un día no laboral se añade
      date = new Interval<DateTime>(Timestamp.ToUTC(date.Start), Timestamp.ToUTC(date.End));
      //Se remueven los días no laborales que se cruzan
      nonWorkingDays.RemoveInterval(date);
      // After the overlapping non-working days are removed, the whole interval is stored only if
      // some day in it is still off.
      if (SomeNonWorkingDate(date))
        workingDays.AddInterval(date);
    }

    public void AddAsNonWorkingDay(DateTime date)
    {
      // The reverse of AddAsWorkingDay: an explicit working entry is removed first, and the
      // non-working entry is added only if the date still counts as working.
      date = Timestamp.ToUTC(date.Date);
      //si es un día hábil
      if (IsWorkingDay(date))
      {
        if (workingDays.Contains(date))
          workingDays.RemoveInterval(new Interval<DateTime>(date, date));
        if (IsWorkingDay(date))
          nonWorkingDays.AddInterval(new Interval<DateTime>(date, date));
      }
    }

    public void AddAsNonWorkingDay(Interval<DateTime> date)
    {
      date = new Interval<DateTime>(Timestamp.ToUTC(date.Start), Timestamp.ToUTC(date.End));
      //Se remueven los días laborales que se cruzan
      workingDays.RemoveInterval(date);
      nonWorkingDays.AddInterval(date);
    }

    public void Clean()
    {
      // Restores the empty state built by the constructor.
      this.weekend = new List<DayOfWeek>();
      this.workingDays = new IntervalSet<DateTime>(datetimeMinimalDistance, datetimeNextValue, datetimePreviousValue);
      this.nonWorkingDays = new IntervalSet<DateTime>(datetimeMinimalDistance, datetimeNextValue, datetimePreviousValue);
    }

    /// <summary>
    /// Counts working days in [from, to) as given, without truncating or swapping the ends, so from
    /// at or after to yields 0.
    /// </summary>
    public int SlowWorkingDaysCount(DateTime from, DateTime to)
    {
      int result = 0;
      for (; from < to; from = from.AddDays(1))
      {
        if (IsWorkingDay(from))
          result++;
      }
      return result;
    }

    /// <summary>
    /// Stops at the first working day found; the start is truncated to a date and the loop runs
    /// through End.
    /// </summary>
    private bool SomeWorkingDate(Interval<DateTime> interval)
    {
      for (DateTime d = interval.Start.Date; d <= interval.End; d = d.AddDays(1))
      {
        if (IsWorkingDay(d))
          return true;
      }
      return false;
    }

    private bool SomeNonWorkingDate(Interval<DateTime> interval)
    {
      for (DateTime d = interval.Start.Date; d <= interval.End; d = d.AddDays(1))
      {
        if (!IsWorkingDay(d))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Number of days, 0 to 6, from the weekday of date forward to the next dayOff. For example,
    /// from a Wednesday to a Monday is 5.
    /// </summary>
    private int DistanceToDayOfWeek(DateTime date, DayOfWeek dayOff)
    {
      switch (date.DayOfWeek)
      {
        case DayOfWeek.Monday:
          switch (dayOff)
          {
            case DayOfWeek.Monday: return 0;
            case DayOfWeek.Tuesday: return 1;
            case DayOfWeek.Wednesday: return 2;
            case DayOfWeek.Thursday: return 3;
            case DayOfWeek.Friday: return 4;
            case DayOfWeek.Saturday: return 5;
            case DayOfWeek.Sunday: return 6;
          }
          break;
        case DayOfWeek.Tuesday:
          switch (dayOff)
          {
            case DayOfWeek.Monday: return 6;
            case DayOfWeek.Tuesday: return 0;
            case DayOfWeek.Wednesday: return 1;
            case DayOfWeek.Thursday: return 2;
            case DayOfWeek.Friday: return 3;
            case DayOfWeek.Saturday: return 4;
            case DayOfWeek.Sunday: return 5;
          }
          break;
        case DayOfWeek.Wednesday:
          switch (dayOff)
          {
            case DayOfWeek.Monday: return 5;
            case DayOfWeek.Tuesday: return 6;
            case DayOfWeek.Wednesday: return 0;
            case DayOfWeek.Thursday: return 1;
            case DayOfWeek.Friday: return 2;
            case DayOfWeek.Saturday: return 3;
            case DayOfWeek.Sunday: return 4;
          }
          break;
        case DayOfWeek.Thursday:
          switch (dayOff)
          {
            case DayOfWeek.Monday: return 4;
            case DayOfWeek.Tuesday: return 5;
            case DayOfWeek.Wednesday: return 6;
            case DayOfWeek.Thursday: return 0;
            case DayOfWeek.Friday: return 1;
            case DayOfWeek.Saturday: return 2;
            case DayOfWeek.Sunday: return 3;
          }
          break;
        case DayOfWeek.Friday:
          switch (dayOff)
          {
            case DayOfWeek.Monday: return 3;
            case DayOfWeek.Tuesday: return 4;
            case DayOfWeek.Wednesday: return 5;
            case DayOfWeek.Thursday: return 6;
            case DayOfWeek.Friday: return 0;
            case DayOfWeek.Saturday: return 1;
            case DayOfWeek.Sunday: return 2;
          }
          break;
        case DayOfWeek.Saturday:
          switch (dayOff)
          {
            case DayOfWeek.Monday: return 2;
            case DayOfWeek.Tuesday: return 3;
            case DayOfWeek.Wednesday: return 4;
            case DayOfWeek.Thursday: return 5;
            case DayOfWeek.Friday: return 6;
            case DayOfWeek.Saturday: return 0;
            case DayOfWeek.Sunday: return 1;
          }
          break;
        case DayOfWeek.Sunday:
          switch (dayOff)
          {
            case DayOfWeek.Monday: return 1;
            case DayOfWeek.Tuesday: return 2;
            case DayOfWeek.Wednesday: return 3;
            case DayOfWeek.Thursday: return 4;
            case DayOfWeek.Friday: return 5;
            case DayOfWeek.Saturday: return 6;
            case DayOfWeek.Sunday: return 0;
          }
          break;
      }
      // Reached only for a value outside the seven DayOfWeek members.
      throw new Exception(); //Never
    }
  }
}
