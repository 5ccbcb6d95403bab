using System;
using System.Collections.Generic;

namespace Selledor.Utils.Time
{
  public class DateTimeUtils
  {
    public static IList<DateTime> StringToDateTimes(string dateTimesAsString)
    {
      List<DateTime> result = new List<DateTime>();

      // Entries are separated by ';', and empty entries such as a trailing ';' are skipped.
      foreach (string dateTimeAsString in dateTimesAsString.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
      {
        // Each entry needs seven '#'-separated integers: year, month, day, hour, minute, second,
        // millisecond. Entries with any other count are ignored silently, but a non-numeric part
        // makes int.Parse throw.
        string[] parts = dateTimeAsString.Split(new char[] { '#' });
        if (parts.Length == 7)
        {
          result.Add(new DateTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]),
            int.Parse(parts[3]), int.Parse(parts[4]), int.Parse(parts[5]), int.Parse(parts[6])));
        }
      }
      return result;

    }

    /// <summary>
    /// Return the date maximum date from a and b
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static DateTime Max(DateTime a, DateTime b)
    {
      // When the two values are equal, b is returned, which matters only if their Kind differs.
      if (a > b)
        return a;
      else
        return b;
    }

    /// <summary>
    /// Return the date minimum date from a and b
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static DateTime Min(DateTime a, DateTime b)
    {
      if (a > b)
        return b;
      else
        return a;
    }

    /// <summary>
    /// These bounds are fixed constants, so any date outside 1800-01-01 to 2099-01-01 has to be
    /// handled by the caller.
    /// </summary>
    public static System.DateTime SqlMinDate
    {
      get
      {
        return new DateTime(1800, 01, 01);
      }
    }

    public static System.DateTime SqlMaxDate
    {
      get
      {
        return new DateTime(2099, 01, 01);
      }
    }
  }
}
