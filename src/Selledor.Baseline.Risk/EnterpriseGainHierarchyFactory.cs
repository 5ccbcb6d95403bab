/*
 * Builds root gains for tasks and benefits from precomputed risk results. It turns each result's
 * mean and variance into a risk distribution and splits the contribution between best and worst
 * case. The base factory is given an external-risk function that returns the original risk
 * unchanged and a local correction factor of 1, so external risks do not alter the distribution.
 */
using System;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
	public class EnterpriseGainHierarchyFactory : GainHierarchyFactory
	{
		private LeafEntityProjectData taskProjectData;
		private LeafEntityProjectData benefitProjectData;

		public EnterpriseGainHierarchyFactory(LeafEntityProjectData taskProjectData, LeafEntityProjectData benefitProjectData)
			: base(new ExternalRiskFunction((originalRisk, externalRisks) => originalRisk),
				new LocalCorrectionalFactorFunction((externalRisks) => 1))
		{
			this.benefitProjectData = benefitProjectData;
			this.taskProjectData = taskProjectData;
		}

		public override Gain CreateGainHierarchy(Task task)
		{
			Gain rootGain = base.CreateGainHierarchy((LeafEntity)task);
			rootGain.Type = GainType.Cost;
			RiskResult r = taskProjectData[task.Id];
			// The standard deviation is the square root of the stored variance, so variance 4
			// gives std 2.
			rootGain.Risk = new RiskDistribution(r.mean, Math.Sqrt(r.variance));
			rootGain.BestCaseContribution = LichtenbergHelper.CalculateBestCaseContribution(rootGain.Risk.GetNormalDistribution(), (double)r.planned_cost);
			// Best and worst contributions always sum to one; for example, best 0.3 gives worst
			// 0.7.
			rootGain.WorstCaseContribution = 1.0 - rootGain.BestCaseContribution;

			return rootGain;
		}

		public override Gain CreateGainHierarchy(Benefit bennefit)
		{
			Gain rootGain = base.CreateGainHierarchy((LeafEntity)bennefit);
			rootGain.Type = GainType.Benefit;
			RiskResult r = benefitProjectData[bennefit.Id];
			rootGain.Risk = new RiskDistribution(r.mean, Math.Sqrt(r.variance));
			rootGain.BestCaseContribution = LichtenbergHelper.CalculateBestCaseContribution(rootGain.Risk.GetNormalDistribution(), (double)r.planned_cost);
			rootGain.WorstCaseContribution = 1.0 - rootGain.BestCaseContribution;

			return rootGain;
		}
	}
}
