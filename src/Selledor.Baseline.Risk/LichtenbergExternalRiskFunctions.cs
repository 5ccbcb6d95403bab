/*
 * Combines a risk distribution with multiplicative external risk factors, and turns distributions
 * into probabilities of a value falling at or below 1.
 */
namespace Selledor.Baseline.Risk
{
    using System;
    using System.Collections.Generic;
    using Selledor.Utils.Statistics;
    using Selledor.Utils;

    public abstract class LichtenbergExternalRiskFunctions
    {
        
        public static RiskDistribution ApplyExternalRisks(RiskDistribution originalRisk, List<ExternalRiskValues> externalRisks, bool affectEfectiveVariance, bool useSimplifiedFormula, double proportion)
        {

            // Captured before the loop, because the mean is multiplied by each factor while the
            // loop runs.
            double originalMean = originalRisk.Mean;
            
            foreach (ExternalRiskValues externalRiskValue in externalRisks)
            {
                // Treats the value as multiplied by each factor in turn and uses the variance of a
                // product of independent variables; the simplified formula drops the std-times-std
                // term. Std is updated before Mean because it needs the mean before this
                // multiplication. Example: mean 10, std 2, factor mean 1.1, std 0.1 gives std
                // sqrt(1 + 4.84) ≈ 2.417 (the full formula adds 0.04, ≈ 2.425) and mean 11.
                if (useSimplifiedFormula)
                    originalRisk.Std = Math.Sqrt(
                        Math.Pow(originalRisk.Mean * externalRiskValue.inherentStd, 2) + 
                        Math.Pow(originalRisk.Std * externalRiskValue.inherentMean, 2));
                else
                    originalRisk.Std = Math.Sqrt(
                        Math.Pow(originalRisk.Mean * externalRiskValue.inherentStd, 2) + 
                        Math.Pow(originalRisk.Std * externalRiskValue.inherentMean, 2) + 
                        Math.Pow(originalRisk.Std * externalRiskValue.inherentStd, 2));

                originalRisk.Mean *= externalRiskValue.inherentMean;
                
                if(affectEfectiveVariance)
                    externalRiskValue.efectiveVar = Math.Pow(externalRiskValue.inherentStd * originalMean / externalRiskValue.inherentMean, 2)*proportion;
            }

            return originalRisk*proportion;
        }

        public static RiskDistribution ApplyExternalRisks(RiskDistribution originalRisk, List<ExternalRiskValues> externalRisks, bool affectEfectiveVariance, bool useSimplifiedFormula)
        {
            return ApplyExternalRisks(originalRisk, externalRisks, affectEfectiveVariance, useSimplifiedFormula, 1);
        }
        
        public static double PositiveInfluence(RiskDistribution dist)
        {
            // With zero variance the result is 0.5 whatever the mean.
            if (dist.Var==0) return 0.5;
            NormalDist ndist = new NormalDist(dist.Mean, dist.Var);
            // Probability of a value at or below 1; for example, a mean of exactly 1 gives 0.5 for
            // any variance.
            return ndist.CDF(1);
        }

        public static double NegativeInfluence(RiskDistribution dist)
        {
            return 1 - PositiveInfluence(dist);
        }
    }
}
