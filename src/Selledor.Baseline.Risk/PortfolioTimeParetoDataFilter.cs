/*
 * Changes how time Pareto data is seeded: a portfolio time risk simulation runs over the project,
 * using the task project data stored in the model properties, and its consolidated time risk
 * result feeds the base filter's Initialize.
 */
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// Support for enterprise simulation
	/// </summary>
	internal class PortfolioTimeParetoDataFilter : TimeParetoDataFilter
	{
		override protected TimeRiskResult  ApplyBayesianRisk(Model projectModel,RiskConfig monteCarloConfig)
		{
			LichtenbergEnterpriseRiskSimulator simulator = new LichtenbergEnterpriseRiskSimulator();
			SingleResultBag singleRes = new SingleResultBag();
			simulator.Result = singleRes;
			simulator.TaskProjectData = (LeafEntityProjectData)projectModel.modelProperty["taskProjectsData"];
			
			simulator.PerformPortfolioTimeRiskSimulation(projectModel.project,monteCarloConfig);
			return singleRes.GetConsolidatedResult().time_risk_result;
		}
	}
}
