/*
 * Implements ITimeService by forwarding every method and property to the ITimeService given to the
 * constructor. It adds no caching or conversion, so each read of Now, NowUTC or Timestamp is a
 * fresh call on the wrapped service. The constructor does not check its argument, so a null
 * service fails on the first call.
 */
using System;

namespace Selledor.Baseline.Server.Common
{
    /// <summary>
    /// A client's time service: every question goes to the server's time service it wraps.
    /// </summary>
    public class TimeServiceProxy : ITimeService
    {
        /// <summary>
        /// Set once in the constructor and never replaced.
        /// </summary>
        private readonly ITimeService timeService;

        public TimeServiceProxy(ITimeService timeService)
        {
            this.timeService = timeService;
        }

        public DateTime GetServerTime()
        {
            return timeService.GetServerTime();
        }

        public DateTime GetTimestamp()
        {
            return timeService.GetTimestamp();
        }

        public int AccelerationFactor
        {
            get { return timeService.AccelerationFactor; }
        }

        public DateTime Timestamp
        {
            get { return timeService.Timestamp; }
        }

        public DateTime Now
        {
            get { return timeService.Now; }
        }

        public DateTime NowUTC
        {
            get { return timeService.NowUTC; }
        }

        public DateTime ToUTC(DateTime date)
        {
            return timeService.ToUTC(date);
        }

        public DateTime ToTimestamp(DateTime date)
        {
            return timeService.ToTimestamp(date);
        }
    }
}
