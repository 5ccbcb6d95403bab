/*
 * Creates a random generator for every task's cost risk and stores the task-keyed dictionary in
 * the model under "leafEntityRandomGenerator". BenefitGainRandomGeneratorsFilter adds to that
 * dictionary and CostParetoDataFilter reads it, so this filter must run before both. When the
 * model has a global risk distribution, it replaces each task's own distribution.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// For each task the cost risk generators are constructed and inserted in a dictionary.
    /// </summary>
	internal class TaskCostRandomGeneratorsFilter : ModelFilter {
		public override void Apply(Model projectModel) 
		{
			IDictionary<LeafEntity, LeafEntityRiskGeneration> genCollecter = 
				new Dictionary<LeafEntity, LeafEntityRiskGeneration>();
			Distribution globalDistribution = null;
			if(projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
			{
				globalDistribution = (Distribution)projectModel.modelProperty["globalRiskDistribution"];
			}

			ICollection<Task> taskCollection = projectModel.projectDigest.taskDigest.Keys;
			foreach(Task task in taskCollection)
			{
                LeafEntityRiskGeneration lerGeneration = new LeafEntityRiskGeneration();
				if(globalDistribution != null)
				{
                    lerGeneration.randomGenerator = 
						RandomGeneratorFactory.GetRandomGenerator(task.CostRisk, globalDistribution);
				}
				else
				{
                    lerGeneration.randomGenerator = 
						RandomGeneratorFactory.GetRandomGenerator(task.CostRisk, task.Distribution);
				}
				genCollecter.Add(task, lerGeneration);
			}
			// The key is added only here, and later filters fetch this same dictionary to add to
			// it or read from it.
			projectModel.modelProperty.Add("leafEntityRandomGenerator", genCollecter);
		}
	}
}
