using Selledor.Utils.Time;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Provides methods for adapting "risk code time" to "SPM Team time". This is need as, "SPM Team time" 
    /// has a daily resolution (time/days/duration) while the risk code works with hours.
    /// </summary>
    public interface ITimeAdapter
    {
        
        /// <summary>
        /// Get time duration.
        /// </summary>
        /// <param name="t"> timepoint</param>
        /// <returns>duration</returns>
        double GetDuration(TimePoint t);

        /// <summary>
        /// Get time duration considering a given number of working days.
        /// </summary>
        /// <param name="t">timepoint</param>
        /// <param name="workingDays"></param>
        /// <returns>duration</returns>
        double GetDuration(TimePoint t, int workingDays);

        /// <summary>
        /// Get time duration considering a given number of working days.
        /// </summary>
        /// <param name="t">timepoint</param>
        /// <param name="workingDays"></param>
        /// <returns>duration</returns>
        double GetDuration(TimePoint t, long workingDays);

        /// <summary>
        /// Get time duration considering a given number of working days.
        /// </summary>
        /// <param name="t">timepoint</param>
        /// <param name="workingDays"></param>
        /// <returns>duration</returns>
        double GetDuration(TimePoint t, double workingDays);
        
        /// <summary>
        /// Get time duration considering a given number of working days.
        /// </summary>
        /// <param name="t">timepoint</param>
        /// <param name="workingDays"></param>
        /// <returns>duration</returns>
        double GetDuration(TimePoint t, decimal workingDays); 
    }
    
}
