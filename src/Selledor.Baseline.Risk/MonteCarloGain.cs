/*
 * Holds one leaf's Monte Carlo results as plain fields that result filters assign; InherentRisk
 * and AffectedRisk can only be set, and are read back through the overridden getters.
 */
namespace Selledor.Baseline.Risk
{
    public class MonteCarloGain : Gain
    {
        private RiskDistribution inherentRisk;
        private RiskDistribution affectedRisk;
        private double costVariation;

        public double CostVariation
        {
            set { costVariation = value; }
            get { return costVariation; }
        }

        public RiskDistribution InherentRisk
        {
            set { inherentRisk = value; }
        }

        public RiskDistribution AffectedRisk
        {
            set { affectedRisk = value; }
        }

        public override RiskDistribution GetInherentRisk()
        {
            return inherentRisk;
        }

        public override RiskDistribution GetAffectedInherentRisk()
        {
            return affectedRisk;
        }

        /// <summary>
        /// There is no separate foreign value; the affected distribution is returned.
        /// </summary>
        public override RiskDistribution GetForeignAffectedInherentRisk()
        {
            return GetAffectedInherentRisk();
        }

        /// <summary>
        /// This returns whatever was last assigned through CostVariation, which is 0 until it is
        /// set.
        /// </summary>
        public override double GetEffectiveCostVariation()
        {
            return costVariation;
        }
    }
}
