using System;

namespace Selledor.Utils.Time
{
  public interface ITimestampProvider
  {
    DateTime Timestamp { get; }
    DateTime Now { get; }
    DateTime NowUTC { get; }
    DateTime ToUTC(DateTime date);
    DateTime ToTimestamp(DateTime date);
  }

  /// <summary>
  /// Dates are kept in UTC. A timestamp is a UTC date cut to whole milliseconds, so that it
  /// survives a trip through a database or a remote call unchanged.
  /// </summary>
  public static class Timestamp
  {
    public static DateTime Now
    {
      get { return ToTimestamp(DateTime.UtcNow); }
    }

    /// <summary>
    /// A local date is converted; a date of unspecified kind is taken to be UTC already.
    /// </summary>
    public static DateTime ToUTC(DateTime date)
    {
      switch (date.Kind)
      {
        case DateTimeKind.Local:
          return date.ToUniversalTime();
        case DateTimeKind.Unspecified:
          return DateTime.SpecifyKind(date, DateTimeKind.Utc);
        default:
          return date;
      }
    }

    public static DateTime ToTimestamp(DateTime date)
    {
      date = ToUTC(date);
      return new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
    }
  }
}
