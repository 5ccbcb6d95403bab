/*
 * Gain-model filter for single projects: it applies external risks through
 * LichtenbergExternalRiskFunctions and uses the product of the external risks' inherent means as
 * the local correction factor.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
    public class LichtenbergGainModelCreationfilter:GainModelCreationfilter
    {
        #region External Risk Fuctions

        protected override RiskDistribution ExternalRiskFunctionImpl(RiskDistribution originalRisk, List<ExternalRiskValues> externalRisks)
        {
            return LichtenbergExternalRiskFunctions.ApplyExternalRisks(
                originalRisk, externalRisks, true, false, 1.0);
        }

        #endregion

        #region Local Correctional Factor

        protected override double LocalCorrectionalFactorImpl(
            List<ExternalRiskValues> externalRisks)
        {

            // The product starts at 1.0, so an empty list gives 1.0; inherent means 1.1 and 1.2
            // give 1.32.
            double accomulated = 1.0;
            foreach (ExternalRiskValues externalRisk in externalRisks)
            {
                accomulated = accomulated * externalRisk.inherentMean;
            }

            return accomulated;
        }

        #endregion

    }
}
