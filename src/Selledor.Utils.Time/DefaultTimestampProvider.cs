/*
 * Supplies current and converted times: Timestamp, ToUTC and ToTimestamp delegate to the static
 * Timestamp class, Now returns local system time as is, and NowUTC passes that local time through
 * Timestamp.ToUTC.
 */
using System;

namespace Selledor.Utils.Time
{
  public class DefaultTimestampProvider: ITimestampProvider
  {

    public DateTime Timestamp
    {
      get
      {
        return Selledor.Utils.Time.Timestamp.Now;
      }
    }

    public DateTime Now
    {
      get
      {
        return System.DateTime.Now;
      }
    }

    public DateTime NowUTC
    {
      get
      {
          return Selledor.Utils.Time.Timestamp.ToUTC(System.DateTime.Now);
      }
    }

    public DateTime ToUTC( DateTime date )
    {
      return Selledor.Utils.Time.Timestamp.ToUTC(date);
    }


    public DateTime ToTimestamp( DateTime date )
    {
      return Selledor.Utils.Time.Timestamp.ToTimestamp(date);
    }
  }
}
