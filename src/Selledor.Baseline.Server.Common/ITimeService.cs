/*
 * Extends ITimestampProvider with server time, a timestamp and an integer acceleration factor.
 */
using System;
using Selledor.Utils.Time;

namespace Selledor.Baseline.Server.Common
{
    public interface ITimeService : ITimestampProvider
    {
        DateTime GetServerTime();
        DateTime GetTimestamp();
        int AccelerationFactor { get; }
    }
}
