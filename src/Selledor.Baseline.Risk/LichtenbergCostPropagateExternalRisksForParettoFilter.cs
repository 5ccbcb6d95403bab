/*
 * When the results configuration asks for external risks in the pareto, walks the gain tree from
 * the model's root. Each non-summary node receives the external risks of every summary above it.
 */
using System.Collections.Generic;

using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// T023175/
	/// </summary>
	internal class LichtenbergCostPropagateExternalRisksForParettoFilter : ModelFilter
	{
		public Config.Simulation ResultsConfiguration { set; get; }
		
		public override void Apply(Model projectModel)
		{
			// ResultsConfiguration must be set before Apply, since it is read here without a null
			// check.
			if (ResultsConfiguration.include_er_in_pareto)
			{
				propagateRisks(projectModel.gains, new List<ExternalRiskValues>());
			}
		}

		private void propagateRisks(GainSummary gain, List<ExternalRiskValues> foreignExternalRisks)
		{
			// A new list is made at each level so that sibling subtrees never share risks. For
			// example, root risks [A] and a child summary with [B] give that child's leaves [A,
			// B], while leaves directly under the root get [A].
			List<ExternalRiskValues> foreignRisks = new List<ExternalRiskValues>(foreignExternalRisks);
			if (gain.ExternalRisks != null)
			{
				foreignRisks.AddRange(gain.ExternalRisks);
			}

			foreach (GainHierarchy child in gain.Children)
			{
				if (child is GainSummary)
				{
					propagateRisks((GainSummary)child, foreignRisks);
				}
				else
				{
					child.ForeignExternalRisks = new List<ExternalRiskValues>(foreignRisks);
				}
			}
		}		
	}
}
