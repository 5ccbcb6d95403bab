/*
 * Fills the cost-simulation results once the runs are done. Apply fills the gain hierarchy under
 * the WBS root from the cost collector and records iteration counts. It then writes a
 * project-level cost result, one result per configured summary, and one result per task built from
 * the means and variances already stored on that task's gain node. Reset clears only the WBS root,
 * because only that tree is filled here.
 */
using System;
using System.Collections.Generic;             
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
    class CostSimulationResultFillingFilter : MCGainResultFilter
    {
        public override void Apply(Model projectModel)
        {
            result.cost_risk_result = new Selledor.Baseline.Risk.Result.CostRiskResult();

            // Unlike the cashflow filter, the reference date here is the WBS root's start rather
            // than the project's start.
            DateTime minimumStartDate = projectModel.project.WbsSummaryRoot.Start.GetRealDate();

            //Reset all ExternalRiskValues efective variances...
            foreach (ExternalRiskValues extRiskValue in riskAssocToRiskValue.Values)
                extRiskValue.efectiveVar = 0;

            FillAbstractGainStructure(projectModel.project.WbsSummaryRoot.Id, costCollecter, false);

            //transform efective standard deviation to variance
            foreach (ExternalRiskValues extRiskValue in riskAssocToRiskValue.Values)
                extRiskValue.efectiveVar *= extRiskValue.efectiveVar;

            result.cost_risk_result.total_iterations =  riskConfig.cost_simulation.iterations;
            result.cost_risk_result.total_iterationsSpecified = true;
            result.cost_risk_result.iterations = costCollecter.gainCollecter.Count;
            // This is false whenever fewer iterations were collected than configured.
            result.cost_risk_result.finished = result.cost_risk_result.iterations == riskConfig.cost_simulation.iterations;
            
            IList<LeafEntity> totalChildren = projectModel.projectDigest.summaryDigest[projectModel.project.WbsSummaryRoot];
            result.cost_risk_result.project_cost = GenerateRiskResult(projectModel.project.WbsSummaryRoot.Id, costCollecter.gainCollecter, riskConfig.cost_simulation.base_config,
                riskConfig.cost_simulation.paretto_size, minimumStartDate, totalChildren);

            if (riskConfig.cost_simulation.summaries_config != null)
            {
                result.cost_risk_result.summaries_cost = new Selledor.Baseline.Risk.Result.SummaryResult[riskConfig.cost_simulation.summaries_config.Length];
                int summaryCount = 0;
                foreach (Selledor.Baseline.Risk.Config.Summary confSummary in riskConfig.cost_simulation.summaries_config)
                {
                    Summary summary = projectModel.projectDigest.guidToSummary[new Guid(confSummary.id)];
                    // Passed on as is, with no copy or negation; cost summaries are not stored
                    // negated.
                    List<double> summaryCost = costCollecter.summaryCollecter[summary];

                    result.cost_risk_result.summaries_cost[summaryCount] = new Selledor.Baseline.Risk.Result.SummaryResult();
                    result.cost_risk_result.summaries_cost[summaryCount].id = confSummary.id;
                    totalChildren = projectModel.projectDigest.summaryDigest[summary];
                    result.cost_risk_result.summaries_cost[summaryCount].result = GenerateRiskResult(summary.Id, summaryCost, confSummary.config, 
                        riskConfig.cost_simulation.paretto_size, minimumStartDate, totalChildren);
                    summaryCount++;
                }
            }

            int taskCount = projectModel.projectDigest.taskDigest.Count;
            result.cost_risk_result.tasks_cost = new Selledor.Baseline.Risk.Result.TaskResult[taskCount];

            List<Selledor.Baseline.Risk.Result.TaskResult> tasks = new List<Selledor.Baseline.Risk.Result.TaskResult>();
            foreach (var taskEntry in projectModel.projectDigest.taskDigest)
            {
                Task task = taskEntry.Key;
                // Every task id must be in guidGainMapping. On a MonteCarloGain, each getter
                // returns whatever was last assigned, so if a distribution was never set, reading
                // Mean throws NullReferenceException.
                double mean = guidGainMapping[task.Id].GetInherentRisk().Mean;
                double var = guidGainMapping[task.Id].GetInherentRisk().Var;
                double affMean = guidGainMapping[task.Id].GetAffectedInherentRisk().Mean;
                double affVar = guidGainMapping[task.Id].GetAffectedInherentRisk().Var;
                // The inherent distribution becomes the single partial result, while the affected
                // distribution gives the task's headline mean and variance.
                var partialResults = new Selledor.Baseline.Risk.Result.PartialResult[] { new Selledor.Baseline.Risk.Result.PartialResult() { mean = mean, variance = var} };
                var riskResult =  new Selledor.Baseline.Risk.Result.RiskResult() { mean = affMean, variance = affVar, partial_results = partialResults };

                var taskResult = new Selledor.Baseline.Risk.Result.TaskResult()
                {
                    id = task.Id.ToString(),
                    result = riskResult
                };

                tasks.Add(taskResult);
            }
            result.cost_risk_result.tasks_cost = tasks.ToArray();

        }


        public override void Reset(Model projectModel)
        {
            ResetAbstractGainStructure(projectModel.project.WbsSummaryRoot.Id, costCollecter);
        }
    }
}
