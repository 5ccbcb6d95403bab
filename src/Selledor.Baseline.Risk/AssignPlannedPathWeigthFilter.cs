/*
 * Sets every step edge and restriction edge to its planned length, writing the same value to both
 * plannedWeigth and weigth. Weights computed later from weigth then start from the plan, and
 * PathWeightCalculationFilter can reset stretchable edges from plannedWeigth. It reads the same
 * property-bag maps as the randomized assignment but uses no generators.
 */
using System.Collections;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
	internal class AssignPlannedPathWeigthFilter : ModelFilter
	{
		private IDictionary<Step,Edge> edgeTaskRef;
		private IDictionary<Restriction,Edge> restrictionEdgeRef;
		private List<Restriction> restrictions;
		private ITimeAdapter timeAdapter;
		
		public override void Initialize(Model projectModel)
		{
			edgeTaskRef = (IDictionary<Step,Edge>)projectModel.modelProperty["stepsEdgesDictionary"];
			restrictionEdgeRef = (IDictionary<Restriction,Edge>)projectModel.modelProperty["restrictionsEdgesDictionary"];
			// Without a "restrictionList" entry the restriction loop runs over an empty list.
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
			int numberOfMarkers;
			double stepDuration;
			foreach( Task task in t )
			{				
				numberOfMarkers = task.Steps.Count;
				for( int i = 0; i < numberOfMarkers; i++ )
				{
					if( !task.Muted )
					{
						// A step's length is the time adapter's duration at its end timestamp
						// minus the duration at its start timestamp. Steps of muted tasks get zero
						// in both fields.
						stepDuration = timeAdapter.GetDuration(task.Steps[i].End.GetTimeStamp()) - timeAdapter.GetDuration(task.Steps[i].Start.GetTimeStamp());
						edgeTaskRef[ task.Steps[i] ].plannedWeigth = stepDuration;
						edgeTaskRef[ task.Steps[i] ].weigth = stepDuration;
					}
					else
					{
						edgeTaskRef[ task.Steps[i] ].plannedWeigth = 0;
						edgeTaskRef[ task.Steps[i] ].weigth = 0;
					}
				}
			}

			Edge restrictionEdge;
			foreach( Restriction restriction in restrictions )
			{
				restrictionEdge = restrictionEdgeRef[ restriction ];

				restrictionEdge.plannedWeigth = restriction.PlannedDuration;
				restrictionEdge.weigth = restriction.PlannedDuration;
			}
		}

		public override void Finish()
		{
			edgeTaskRef = null;
			restrictions = null;
			timeAdapter = null;
		}
	}
}
