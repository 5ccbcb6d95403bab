/*
 * Model filters that copy a global risk distribution from the risk simulation config into the
 * model properties under "globalRiskDistribution". Each concrete subclass picks the time, cost or
 * cashflow section of the config. The shared Apply reads the config from the
 * "riskSimulationConfig" property and converts the distribution's enums to their project-model
 * counterparts. It stores a result only when the chosen section holds a distribution.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;

namespace Selledor.Baseline.Risk
{
    abstract internal class GlobalLevelRiskDistributionFilter : ModelFilter
    {
        private RiskConfig _riskConfig;

        public abstract Config.Distribution GetDistribution(RiskConfig riskConfig);

        public override void Apply(Model projectModel)
        {            
            // The model must already hold the config under this key, and the cast throws if the
            // stored value is not a RiskConfig.
            _riskConfig = (RiskConfig)projectModel.modelProperty["riskSimulationConfig"];

            Config.Distribution config = GetDistribution(_riskConfig);

            if (config != null)
            {
                projectModel.modelProperty.Add("globalRiskDistribution", GetProjectModelDistribution(config));
            }
        }

        private ProjectModel.Distribution GetProjectModelDistribution(Config.Distribution dist)
        {
            ProjectModel.Distribution distr = new ProjectModel.Distribution();
            // On null input the result is a default distribution, though Apply only calls this
            // with a non-null config.
            if (dist != null)
            {
                distr.Custom = dist.custom;
                distr.Profile = Util.Serialization.ConvertEnums<Config.DistributionProfile, ProjectModel.DistributionProfile>(dist.profile);
                distr.Percentiles = Util.Serialization.ConvertEnums<Config.DistributionPercentiles, ProjectModel.DistributionPercentiles>(dist.percentiles);
                distr.ProbableWeight = Util.Serialization.ConvertEnums<Config.DistributionProbableWeight, ProjectModel.DistributionProbableWeight>(dist.probable_weight);
                // Coefficients are copied only for custom distributions; otherwise they keep the
                // values of a newly constructed ProjectModel.Distribution.
                if (dist.custom)
                {
                    distr.BestCoefficient = dist.best_coefficient;
                    distr.ProbableCoefficient = dist.probable_coefficient;
                    distr.WorstCoefficient = dist.worst_coefficient;
                    distr.StdevCoefficient = dist.stdev_coefficient;
                }
            }
            return distr;
        }
    }
    internal class TimeGlobalLevelRiskDistributionFilter : GlobalLevelRiskDistributionFilter
    {
        public override Config.Distribution GetDistribution(RiskConfig riskConfig)
        {
            return riskConfig.time_simulation.global_distribution;
        }
    }
    internal class CostGlobalLevelRiskDistributionFilter : GlobalLevelRiskDistributionFilter
    {
        public override Config.Distribution GetDistribution(RiskConfig riskConfig)
        {
            return riskConfig.cost_simulation.global_distribution;
        }
    }
    internal class CashflowGlobalLevelRiskDistributionFilter : GlobalLevelRiskDistributionFilter
    {
        public override Config.Distribution GetDistribution(RiskConfig riskConfig)
        {
            return riskConfig.cashflow_simulation.global_distribution;
        }
    }
}
