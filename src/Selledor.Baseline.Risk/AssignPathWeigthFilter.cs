/*
 * Sets the edge weights on the schedule graph for one Monte Carlo time draw. Initialize caches
 * these items from the model's property bag: the step-to-edge map, the restriction-to-edge map,
 * the random generators and the time adapter. Apply draws one duration per task and spreads it
 * over the task's step edges in proportion to each step's planned length. It then draws a fresh
 * weight for each restriction edge. Finish sets all seven cached references to null.
 */
using System.Collections;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;

namespace Selledor.Baseline.Risk
{
	internal class AssignPathWeigthFilter : ModelFilter
	{
		private IDictionary<Step,Edge> edgeTaskRef;
		private IDictionary<ExternalRiskAssociation,ExternalRiskFactorGeneration> externalTimeRiskDigest;
		private IDictionary<Task,LeafEntityRiskGeneration> taskDurationGenerators;
		private IDictionary<Restriction,RandomGenerator> restrictionGenerators;
		private IDictionary<Restriction,Edge> restrictionEdgeRef;
		private List<Restriction> restrictions;
		private ITimeAdapter timeAdapter;
		
		public override void Initialize(Model projectModel)
		{
			edgeTaskRef = (IDictionary<Step,Edge>)projectModel.modelProperty["stepsEdgesDictionary"];
			externalTimeRiskDigest = (IDictionary<ExternalRiskAssociation,ExternalRiskFactorGeneration>)projectModel.modelProperty["externalTimeRiskRandomGenerator"];
			taskDurationGenerators = (IDictionary<Task,LeafEntityRiskGeneration>)projectModel.modelProperty["taskDurationRandomGenerator"];
			restrictionGenerators = (IDictionary<Restriction,RandomGenerator>)projectModel.modelProperty["restrictionRandomGenerator"];
			restrictionEdgeRef = (IDictionary<Restriction,Edge>)projectModel.modelProperty["restrictionsEdgesDictionary"];
			// A model with no "restrictionList" entry gets an empty list, so Apply skips the
			// restriction loop. Every other key is read with the indexer and must already exist.
			if( projectModel.modelProperty.ContainsKey( "restrictionList" ) )
			{
				restrictions = (List<Restriction>)projectModel.modelProperty["restrictionList"];
			}
			else
			{
				restrictions = new List<Restriction>();
			}
			
			timeAdapter = (ITimeAdapter) projectModel.modelProperty["timeAdapter"];
		}
		
		public override void Apply(Model projectModel)
		{
			
			ICollection<Task> t = projectModel.projectDigest.taskDigest.Keys;
			double workingDuration;

			int numberOfMarkers;
			double stepDuration, completeTaskDuration, taskWeigth ;
			
			//External value that modify tasks durations (e.g. Weather, Personnel cost)
			foreach( Task task in t )
			{
				// If the draw is uniform on [0,1), this branch keeps the planned duration with
				// chance 1 - ImpactRiskProbability; for example, a probability of 0.3 takes it
				// about 70% of the time. Tasks without IsImpactRisk always take the sampling
				// branch. Both branches store the duration they use in generatedNumber and
				// generatedNumberWithExtRiskInfluence.
				if( task.IsImpactRisk && Uniform01RandomGenerator.GetInstance().GenerateNumber() < 1.0 - task.ImpactRiskProbability )
				{
					workingDuration = timeAdapter.GetDuration(task.Start, task.PlannedDuration);
					taskDurationGenerators[ task ].generatedNumber = workingDuration;
					taskDurationGenerators[ task ].generatedNumberWithExtRiskInfluence = workingDuration;
				}else{
					// generatedNumber keeps the raw sample. workingDuration is then multiplied by
					// every task-level external factor and, for unfinished tasks, by every
					// WBS-level factor. For example, factors 1.2 and 0.9 turn a sample of 10 into
					// 10.8.
					workingDuration = taskDurationGenerators[ task ].randomGenerator.GenerateNumber();
					taskDurationGenerators[ task ].generatedNumber = workingDuration; 
					
					for( int i = 0; i < projectModel.projectDigest.taskDigest[ task ].extTimeRiskAssoc.Length; i++ )
					{
						ExternalRiskAssociation issueOrRiskFactor = projectModel.projectDigest.taskDigest[ task ].extTimeRiskAssoc[ i ];
						workingDuration = workingDuration * externalTimeRiskDigest[ issueOrRiskFactor ].generatedFactor;					
					}
					// WBS-level factors apply only to tasks that are not finished.
					if( task.Tracking.Status != Tracking.Common.TaskStates.Finished )
					{
						foreach( ExternalRiskAssociation issueOrRiskFactor in projectModel.projectDigest.WBSLevelTimeRiskDigest )
						{
							workingDuration = workingDuration * externalTimeRiskDigest[ issueOrRiskFactor ].generatedFactor;
						}
					}
					// This value, with all factors applied, is what the step weights below are
					// scaled by.
					taskDurationGenerators[ task ].generatedNumberWithExtRiskInfluence = workingDuration; 
				}			
				
				numberOfMarkers = task.Steps.Count;
				for( int i = 0; i < numberOfMarkers; i++ )
				{					
					if( !task.Muted )
					{
						stepDuration = timeAdapter.GetDuration(task.Steps[i].End.GetTimeStamp()) - timeAdapter.GetDuration(task.Steps[i].Start.GetTimeStamp());
						
						completeTaskDuration = timeAdapter.GetDuration(task.Start, task.PlannedDuration);
						
						// A step's weight is its share of the planned duration times the drawn
						// duration. A step spanning 2 of a task's 10 planned units, with a drawn
						// duration of 15, gets 2/10 × 15 = 3. A task's step weights sum to the
						// drawn duration when its steps cover the planned span.
						taskWeigth = (stepDuration / completeTaskDuration) * workingDuration;
						
						edgeTaskRef[ task.Steps[i] ].weigth = taskWeigth;
					}
					else
					{
						// Muted tasks still have a duration drawn and stored above, but their step
						// edges carry zero weight, so they add nothing to any path.
						edgeTaskRef[ task.Steps[i] ].weigth = 0;
					}
				}				
			}

			Edge restrictionEdge;
			RandomGenerator restrictionRandomGenerator;
			foreach( Restriction restriction in restrictions )
			{
				restrictionEdge = restrictionEdgeRef[ restriction ];
				restrictionRandomGenerator = restrictionGenerators[ restriction ];
				
				// Restriction edges take a raw draw from their own generator, with no external
				// factors applied.
				restrictionEdge.weigth = restrictionRandomGenerator.GenerateNumber();
			}
		}

		public override void Finish()
		{
			edgeTaskRef = null;
			externalTimeRiskDigest = null;
			taskDurationGenerators = null;
			restrictionGenerators = null;
			restrictionEdgeRef = null;
			restrictions = null;
			timeAdapter = null;
		}
	}
}
