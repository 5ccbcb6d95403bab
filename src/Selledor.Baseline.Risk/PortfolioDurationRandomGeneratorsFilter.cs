/*
 * Builds one random generator per task from the percentile values stored under that task's Id in
 * "taskProjectsData". The map is published under "taskDurationRandomGenerator".
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk;
using Selledor.Baseline.Risk.RandomGenerators;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.Risk
{
	internal class PortfolioDurationRandomGeneratorsFilter : ModelFilter
	{
		private LeafEntityProjectData taskProjectData;
		
		#region ModelFilter implementation

		public override void Initialize (Model projectModel)
		{
			taskProjectData = (LeafEntityProjectData) projectModel.modelProperty[ "taskProjectsData" ];
		}

		public override void Apply (Model projectModel)
		{
			// AssignPathWeigthFilter and MonteCarloIndexCalculationFilter fetch this map in their
			// Initialize, so this Apply must run before those filters are initialized.
			// AssignPathWeigthFilter later writes each entry's generated numbers.
			IDictionary<Task, LeafEntityRiskGeneration> taskDurationGenerators = new Dictionary<Task, LeafEntityRiskGeneration>();
			ICollection<Task> tasks = projectModel.projectDigest.taskDigest.Keys;
			
			LeafEntityRiskGeneration ler;
			foreach(Task t in tasks)
			{
				ler = new LeafEntityRiskGeneration();
				
				// Only the percentiles' values are passed, in their stored order. Publishing the
				// map twice on one model makes the property-bag Add throw.
				double[] percentilesValues = Array.ConvertAll(taskProjectData[t.Id].percentiles, 
				                                              percValue => percValue.value );
				
				ler.randomGenerator = RandomGeneratorFactory.GetRandomGenerator( percentilesValues );
								
				taskDurationGenerators.Add( t, ler );
			}
			
			projectModel.modelProperty.Add("taskDurationRandomGenerator", taskDurationGenerators );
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
