/*
 * Declares two delegate types that fold a list of external risk values into a new risk
 * distribution or into a single correction factor.
 */
using Selledor.Baseline.Risk.Result;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
    public delegate RiskDistribution ExternalRiskFunction(RiskDistribution originalRisk, List<ExternalRiskValues> externalRisks);

    public delegate double LocalCorrectionalFactorFunction(List<ExternalRiskValues> externalRisks);
}
