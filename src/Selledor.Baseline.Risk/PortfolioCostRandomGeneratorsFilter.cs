/*
 * Builds one random generator per task from the percentile values stored under that task's Id in
 * "taskProjectsData". The map is published under "leafEntityRandomGenerator".
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk;
using Selledor.Baseline.Risk.RandomGenerators;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
	internal class PortfolioCostRandomGeneratorsFilter : ModelFilter
	{		
		LeafEntityProjectData taskProjectData;
		
		#region ModelFilter implementation
		public override void Initialize (Model projectModel)
		{
			taskProjectData = (LeafEntityProjectData) projectModel.modelProperty[ "taskProjectsData" ];
		}

		public override void Apply (Model projectModel)
		{
			// The map is keyed by LeafEntity, not Task, so PortfolioGainRandomGeneratorsFilter can
			// add benefit generators to it. The property-bag Add below throws if this Apply runs
			// twice on one model.
			IDictionary<LeafEntity, LeafEntityRiskGeneration> taskCostGenerators = new Dictionary<LeafEntity, LeafEntityRiskGeneration>();
			ICollection<Task> tasks = projectModel.projectDigest.taskDigest.Keys;
			
			LeafEntityRiskGeneration ler;
			foreach(Task t in tasks)
			{
				ler = new LeafEntityRiskGeneration();

				// Only the percentiles' values are passed, in their stored order, to the factory
				// that builds the generator.
				double[] percentilesValues = Array.ConvertAll(taskProjectData[t.Id].percentiles, 
				                                              percValue => percValue.value );
				
				ler.randomGenerator = RandomGeneratorFactory.GetRandomGenerator( percentilesValues );
				
				taskCostGenerators.Add( t, ler );
			}
			
			projectModel.modelProperty.Add("leafEntityRandomGenerator", taskCostGenerators );
		}

		#endregion

		#region ModelFilter implementation

		public override void Finish ()
		{
			taskProjectData = null;
		}

		#endregion
	}
}
