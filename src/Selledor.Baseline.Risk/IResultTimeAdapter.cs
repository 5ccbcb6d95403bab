using Selledor.Utils.Time;
using Selledor.Baseline.Tracking.Common;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Converts risk-engine output into the project's time scale and calendar.
    /// </summary>
    public interface IResultTimeAdapter
    {
        /// <summary>
        /// Returns the reference date of the current project. This should be the same used to calculate the
        /// project parameter used by the risk engine.
        /// </summary>
        TimePoint BaseDate { get; set; }

        /// <summary>
        /// Returns the calendar as used by the project calculation.
        /// </summary>
        WorkingCalendar Calendar { get; set; }

        /// <summary>
        /// Adjust a duration used the the risk engine to a duration hours in the project calculation.
        /// </summary>
        /// <param name="original">duration value coming from the risk calculation</param>
        /// <returns>value adjusted to the top most project calculation</returns>
        double AdaptDuration(double original);

        /// <summary>
        /// Adapt a normalized risk distribution base of a standard normal distribution, such as time and
        /// cost distribution, to the most top project calculation.
        /// </summary>
        /// <param name="mean">distribution mean</param>
        /// <param name="variance">distribution variance</param>
        /// <returns>adjusted distribution</returns>
        RiskDistribution AdaptDistribution(double mean, double variance);

        /// <summary>
        /// Adapt a risk distribution which is not a standard normal distribution, such as the cashflow distribution.
        /// </summary>
        /// <param name="distribution">risk distribution to be adapted</param>
        /// <returns>adapted distribution to be used in the most top project calculation</returns>
        RiskDistribution AdaptDistribution(RiskDistribution distribution);

        /// <summary>
        /// Returns the calculation method used by this date adapter, so it could be used to feed
        /// the Result calculation_method element.
        /// </summary>
        CalculationMethod CalculationMethod();
    }
}
