using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// Description of TaskDurationRandomGeneratorsFilter.
	/// </summary>
	internal class TaskDurationRandomGeneratorsFilter : ModelFilter
	{
		//Thid one is used to scale the risk distribution, according to planned time..
		private ITimeAdapter timeAdapter;
		
		override public void Initialize(Model projectModel)
		{
			timeAdapter = (ITimeAdapter) projectModel.modelProperty["timeAdapter"];
		}
		
		/// <summary>
		/// Creates one generator per task in the digest and publishes the map under
		/// "taskDurationRandomGenerator", which TimeParetoDataFilter reads. When a
		/// "globalRiskDistribution" property is present, it overrides every task's own
		/// distribution.
		/// </summary>
		override public void Apply(Model projectModel)
		{
			IDictionary<Task,LeafEntityRiskGeneration> taskRisksRandomGenerator = new Dictionary<Task,LeafEntityRiskGeneration>();
			
			Distribution globalRiskDistribution = null;
			
			//Check it exist
			if(projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
			{
				globalRiskDistribution = (Distribution) projectModel.modelProperty["globalRiskDistribution"];
			}
				
			
			//Do it for all tasks
			ICollection<Task> modelTasks = projectModel.projectDigest.taskDigest.Keys;
			foreach(Task modelTask in modelTasks)
			{
				LeafEntityRiskGeneration riskDurationGenerator = new LeafEntityRiskGeneration();
				//Duration risk have be be handled apart from external risk because of performance...
				if(globalRiskDistribution != null)
				{
					//Use the global distribution instead
					riskDurationGenerator.randomGenerator = RandomGeneratorFactory.GetRandomGenerator(modelTask.DurationRisk,globalRiskDistribution,modelTask.Start,timeAdapter);
				}
				else
				{
					//Use the distribution defined for the task
					riskDurationGenerator.randomGenerator = RandomGeneratorFactory.GetRandomGenerator(modelTask.DurationRisk,modelTask.Distribution,modelTask.Start,timeAdapter);
				}
				taskRisksRandomGenerator.Add(modelTask,riskDurationGenerator);
			}
			
			projectModel.modelProperty.Add("taskDurationRandomGenerator",taskRisksRandomGenerator);
		}
		
		override public void Finish()
		{
			timeAdapter = null;
		}
		
	}
}
