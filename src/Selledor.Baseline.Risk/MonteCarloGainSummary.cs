/*
 * Summary-level node that holds only an affected distribution; the cashflow filter stores the
 * project-wide cashflow distribution on the project node through AffectedRisk.
 */
using System;

namespace Selledor.Baseline.Risk
{
    public class MonteCarloGainSummary : GainSummary 
    {
        private RiskDistribution inherentRisk;
        private RiskDistribution affectedRisk;

        public RiskDistribution InherentRisk
        {
            set { inherentRisk = value; }
        }

        public RiskDistribution AffectedRisk
        {
            set { affectedRisk = value; }
        }

        /// <summary>
        /// This always throws, so callers working with Monte Carlo summaries must read
        /// GetAffectedInherentRisk instead.
        /// </summary>
        public override RiskDistribution GetInherentRisk()
        {
            throw new Exception("not implemented for Monte Carlo algorithm");
        }

        public override RiskDistribution GetAffectedInherentRisk()
        {
            return affectedRisk;
        }

        /// <summary>
        /// This delegates to the affected distribution, so both getters return the same object.
        /// </summary>
        public override RiskDistribution GetForeignAffectedInherentRisk()
        {
            return GetAffectedInherentRisk();
        }
    }
}
