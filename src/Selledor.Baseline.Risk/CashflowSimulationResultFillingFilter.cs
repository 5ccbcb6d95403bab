/*
 * Turns the per-iteration cost and gain totals into cashflow results. Apply first requires both
 * collectors to hold the same number of iterations, then fills the gain hierarchy under the WBS
 * root from the cost data and under the BBS root from the gain data. It then builds a
 * per-iteration cashflow as gain minus cost; the mean and variance of that cashflow become the
 * project node's affected risk. It writes iteration counts, the project-level result and one
 * result per configured summary into the result object. Reset clears both roots with the same
 * collectors used to fill them.
 */
using System;
using System.Collections.Generic;
using Selledor.Utils;
using Selledor.Baseline.ProjectModel;
                                                     
namespace Selledor.Baseline.Risk
{
    class CashflowSimulationResultFillingFilter : MCGainResultFilter
    {
        public override void Apply(Model projectModel)
        {
            // Every index below pairs one iteration's cost with the same iteration's gain, so
            // unequal counts would misalign the subtraction.
            if (costCollecter.gainCollecter.Count != gainCollecter.gainCollecter.Count)
                throw new Exception("Inconsistent simulation data. Cost and Gain differ in the number of iterations");

            // The project start date is used for the cashflow, not the WBS root's start.
            DateTime minimumStartDate = projectModel.project.Start.GetRealDate();

            //Reset all ExternalRiskValues efective variances...
            foreach (ExternalRiskValues extRiskValue in riskAssocToRiskValue.Values)
                extRiskValue.efectiveVar = 0;

            // The two calls differ only in the collector and the third argument, which is true for
            // the cost tree and false for the gain tree.
            FillAbstractGainStructure(projectModel.project.WbsSummaryRoot.Id, costCollecter, true);
            FillAbstractGainStructure(projectModel.project.BbsSummaryRoot.Id, gainCollecter, false);

            //transform efective standard deviation to variance
            foreach (ExternalRiskValues extRiskValue in riskAssocToRiskValue.Values)
                extRiskValue.efectiveVar *= extRiskValue.efectiveVar;

            List<double> currentCost = costCollecter.gainCollecter;
            List<double> currentGain = gainCollecter.gainCollecter;
            List<double> currentCashflow = new List<double>(currentGain.Count);

            // Example: a gain of 500 and a cost of 320 in the same iteration give a cashflow of
            // 180.
            for (int i = 0; i < currentGain.Count; i++)
                currentCashflow.Add(currentGain[i] - currentCost[i]);

            RiskDistribution distribution = new RiskDistribution();
            distribution.Mean = StatisticsUtils.Mean(currentCashflow.ToArray());
            distribution.Var = StatisticsUtils.Variance(currentCashflow.ToArray());
            ((MonteCarloGainSummary)guidGainMapping[projectModel.project.Id]).AffectedRisk = distribution;
            
            result.cashflow_risk_result = new Selledor.Baseline.Risk.Result.CashflowRiskResult();
            result.cashflow_risk_result.total_iterations = riskConfig.cashflow_simulation.iterations;
            result.cashflow_risk_result.total_iterationsSpecified = true;
            result.cashflow_risk_result.iterations = costCollecter.gainCollecter.Count;
            // This is true only when the collected count equals the configured count; collecting
            // fewer iterations gives false.
            result.cashflow_risk_result.finished = result.cashflow_risk_result.iterations == riskConfig.cashflow_simulation.iterations;
            
            // The project-level pareto draws from every leaf under both roots, so tasks and
            // benefits are mixed.
            IList<LeafEntity> totalChildren = new List<LeafEntity>();
            Tools.AddAll(totalChildren, projectModel.projectDigest.summaryDigest[projectModel.project.WbsSummaryRoot]);
            Tools.AddAll(totalChildren, projectModel.projectDigest.summaryDigest[projectModel.project.BbsSummaryRoot]);
            result.cashflow_risk_result.project_cashflow = GenerateRiskResult(projectModel.project.Id, currentCashflow, riskConfig.cashflow_simulation.base_config,
                riskConfig.cashflow_simulation.paretto_size, minimumStartDate, totalChildren);

            if (riskConfig.cashflow_simulation.summaries_config != null)
            {
                result.cashflow_risk_result.summaries_cashflow = new Selledor.Baseline.Risk.Result.SummaryResult[riskConfig.cashflow_simulation.summaries_config.Length];
                int summaryCount = 0;
                foreach (Selledor.Baseline.Risk.Config.Summary confSummary in riskConfig.cashflow_simulation.summaries_config)
                {
                    // new Guid throws FormatException on a malformed id, and the indexer throws
                    // KeyNotFoundException for an id that has no summary.
                    Summary summary = projectModel.projectDigest.guidToSummary[new Guid(confSummary.id)];
                    // Copying keeps the negation below out of the collector. GainCalculationFilter
                    // stores benefit summaries negated, so -800 comes back as 800 here, while
                    // task-only summaries come out negative.
                    List<double> summaryCashflow = new List<double>(gainCollecter.summaryCollecter[summary]);
                    for (int i = 0; i < summaryCashflow.Count; i++)
                        summaryCashflow[i] = -summaryCashflow[i];

                    result.cashflow_risk_result.summaries_cashflow[summaryCount] = new Selledor.Baseline.Risk.Result.SummaryResult();
                    result.cashflow_risk_result.summaries_cashflow[summaryCount].id = confSummary.id;
                    totalChildren = projectModel.projectDigest.summaryDigest[summary];
                    result.cashflow_risk_result.summaries_cashflow[summaryCount].result = GenerateRiskResult(summary.Id, summaryCashflow, confSummary.config, 
                        riskConfig.cashflow_simulation.paretto_size, minimumStartDate, totalChildren);
                    summaryCount++;
                }
            }
        }

        public override void Reset(Model projectModel)
        {
            ResetAbstractGainStructure(projectModel.project.WbsSummaryRoot.Id, costCollecter);
            // This second call resets the BBS root with gainCollecter, the same collector used
            // when filling it.
            ResetAbstractGainStructure(projectModel.project.BbsSummaryRoot.Id, gainCollecter);
        }
    }
}
