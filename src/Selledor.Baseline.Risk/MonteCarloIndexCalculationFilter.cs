/*
 * Counts, across Monte Carlo runs, how often each largest path and each task on such a path ends
 * at selected graph nodes. Initialize reads the risk config and registers nodes in a shared
 * MCIndexDataCollecter according to their pareto flags: the project's final node, the configured
 * milestones and the configured tasks. It then publishes the collector in the property bag for
 * later filters. Each Apply call finds the largest paths reaching every registered, enabled node
 * and adds one to the count of each such path and of each task on it.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// Collects data aiming to represent the most influent tasks for the critical paths in the project.
	/// </summary>
	internal class MonteCarloIndexCalculationFilter : ModelFilter
	{
		IDictionary<RelationshipAnchor,Node> relAnchors2Nodes;
		MCIndexDataCollecter collecter;
		IDictionary<Task,LeafEntityRiskGeneration> taskDurationGenerators;

		public override void Initialize(Model projectModel)
		{
			Config.TimeSimulation timeSimulationConfig = ((Config.RiskConfig)projectModel.modelProperty[ "riskSimulationConfig" ]).time_simulation;
			relAnchors2Nodes = (IDictionary<RelationshipAnchor,Node>)projectModel.modelProperty["relanchorsToNodesDictionary"];
			
			// A new collector is made on each Initialize. The property-bag Add below throws if a
			// collector was already published on this model, so Initialize runs once per model.
			this.collecter = new MCIndexDataCollecter();
			
			if( timeSimulationConfig.base_config.critical_path_pareto 
			    || timeSimulationConfig.base_config.path_pareto 
			    || timeSimulationConfig.base_config.critical_task_pareto 
			    || timeSimulationConfig.base_config.entity_pareto 
			    || timeSimulationConfig.base_config.variance_pareto )
			{
				MCIndexDataCollecter.PathSetValue pathSetValue = new MCIndexDataCollecter.PathSetValue();
				pathSetValue.paths = new Dictionary<Path, int>();
				// The last node in topological order is the project end. Path counts are kept here
				// when any of the five pareto flags is set; task counts only for the three
				// task-based flags.
				Node lastNodeInProject = projectModel.graphModel.topologicalOrder[ projectModel.graphModel.topologicalOrder.Length-1 ];
				collecter.nodesPathData.Add( lastNodeInProject, pathSetValue );
			}
			if( timeSimulationConfig.base_config.critical_task_pareto 
			    || timeSimulationConfig.base_config.entity_pareto 
			    || timeSimulationConfig.base_config.variance_pareto )
			{
				MCIndexDataCollecter.TaskSetValue taskSetValue = new MCIndexDataCollecter.TaskSetValue();
				taskSetValue.tasks = new Dictionary<Task, int>();
				Node lastNodeInProject = projectModel.graphModel.topologicalOrder[ projectModel.graphModel.topologicalOrder.Length-1 ];
				collecter.nodesTaskData.Add( lastNodeInProject, taskSetValue );
			}
			
			if ( timeSimulationConfig.milestones_config != null )
			{
				foreach( Config.Milestone milestoneConfig in timeSimulationConfig.milestones_config )
				{
					// Milestones are looked up by their config id parsed as a Guid. A node
					// registered twice, for example through duplicate config entries, makes the
					// dictionary Add throw.
					Selledor.Baseline.ProjectModel.Milestone milestone = projectModel.projectDigest.guidToMilestone[ new Guid(milestoneConfig.id) ];
					Node n = relAnchors2Nodes[ milestone ];
					
					if( milestoneConfig.config.path_pareto || milestoneConfig.config.critical_path_pareto || milestoneConfig.config.entity_pareto || milestoneConfig.config.critical_task_pareto || milestoneConfig.config.variance_pareto )
					{
						var pathSetValue = new MCIndexDataCollecter.PathSetValue();
						pathSetValue.paths = new Dictionary<Path, int>();
						this.collecter.nodesPathData.Add(n, pathSetValue);
					}
					
					if( milestoneConfig.config.critical_task_pareto || milestoneConfig.config.entity_pareto || milestoneConfig.config.variance_pareto )
					{
						var taskSetValue = new MCIndexDataCollecter.TaskSetValue();
						taskSetValue.tasks = new Dictionary<Task, int>();
						this.collecter.nodesTaskData.Add(n, taskSetValue);
					}
				}
			}

			Node nodeForCompareTasks ;
			if ( timeSimulationConfig.tasks_config != null )
			{
				foreach( var taskConfig in timeSimulationConfig.tasks_config )
				{
					Selledor.Baseline.ProjectModel.Task task = projectModel.projectDigest.guidToTask[ new Guid(taskConfig.id) ];
					
					// A configured task is tracked at the node mapped from its last step marker.
					// The list must not be empty, or the index is -1.
					nodeForCompareTasks = relAnchors2Nodes[ task.StepMarkers[ task.StepMarkers.Count-1 ] ];
					
					if( taskConfig.config.path_pareto || taskConfig.config.critical_path_pareto || taskConfig.config.entity_pareto || taskConfig.config.critical_task_pareto || taskConfig.config.variance_pareto )
					{
						var pathSetValue = new MCIndexDataCollecter.PathSetValue();
						pathSetValue.paths = new Dictionary<Path, int>();
						this.collecter.nodesPathData.Add(nodeForCompareTasks, pathSetValue);
					}
					
					if( taskConfig.config.entity_pareto || taskConfig.config.critical_task_pareto || taskConfig.config.variance_pareto )
					{
						var taskSetValue = new MCIndexDataCollecter.TaskSetValue();
						taskSetValue.tasks = new Dictionary<Task, int>();
						this.collecter.nodesTaskData.Add(nodeForCompareTasks, taskSetValue);
					}
				}
			}
			projectModel.modelProperty.Add("montecarloIndexDataCollecter", collecter );
			taskDurationGenerators = ( IDictionary<Task,LeafEntityRiskGeneration> )projectModel.modelProperty["taskDurationRandomGenerator"];
		}

		public override void Apply(Model projectModel)
		{
			IList<Path> coveredLargestPaths;
			IDictionary<Node, MCIndexDataCollecter.PathSetValue> largestPaths = collecter.nodesPathData;
			
			foreach( KeyValuePair<Node, MCIndexDataCollecter.PathSetValue> largestPathsOfNode in largestPaths )
			{
				// Disabled nodes are skipped, so their counts do not grow on that call.
				if( largestPathsOfNode.Key.enabled )
				{
					coveredLargestPaths = GraphUtils.LargestPath(projectModel.graphModel.topologicalOrder, largestPathsOfNode.Key);
					FillLargestPathsData( projectModel, coveredLargestPaths, largestPathsOfNode.Value );
	
					MCIndexDataCollecter.TaskSetValue coveredTasks ;
					// The flag checks in Initialize make every nodesTaskData key also a
					// nodesPathData key, so this lookup reaches each node with task data.
					if( collecter.nodesTaskData.TryGetValue( largestPathsOfNode.Key, out coveredTasks ) )
					{
						FillCriticalTasksData( projectModel, coveredLargestPaths, coveredTasks );
					}
				}
			}
		}

		public override void Finish()
		{
			relAnchors2Nodes = null;
			taskDurationGenerators = null;
		}
		
		private void FillLargestPathsData( Model projectModel, IList<Path> largestPaths, MCIndexDataCollecter.PathSetValue pathSetValue )
		{
			// criticalPathQuantity adds every tied largest path. An iteration with two equally
			// long paths adds 2 here and raises each of those paths' own counts by 1.
			pathSetValue.criticalPathQuantity += largestPaths.Count;
			Path p;
			int value;
			for( int i=0; i<largestPaths.Count; i++ )
			{
				p = largestPaths[i];
				
				if( ! pathSetValue.paths.TryGetValue( p, out value) )
				{
					pathSetValue.paths.Add( p, 1 );
				}
				else
				{
					pathSetValue.paths[p] = pathSetValue.paths[p] + 1;
				}
			}
		}

		private void FillCriticalTasksData( Model projectModel, IList<Path> projectLargestPaths, MCIndexDataCollecter.TaskSetValue taskSetValue )
		{
			int criticalTasksFound = 0;
			Path largestPath;
			List<Task> largestPathTasks;
			Task t;
			int value;

			for( int i=0; i<projectLargestPaths.Count; i++ )
			{
				largestPath = projectLargestPaths[i];
				largestPathTasks = ModelUtils.CreateTaskList( largestPath, projectModel.projectDigest );
				// A task lying on two tied largest paths in one call is counted twice, once per
				// path. criticalTasksQuantity grows by the total number of tasks over all those
				// paths.
				criticalTasksFound += largestPathTasks.Count;
				for( int j=0; j<largestPathTasks.Count; j++ )
				{
					t = largestPathTasks[j];
					if( ! taskSetValue.tasks.TryGetValue( t, out value) )
					{
						taskSetValue.tasks.Add( t, 1 );
					}
					else
					{
						taskSetValue.tasks[t] = taskSetValue.tasks[t] + 1;
					}
				}
			}
			taskSetValue.criticalTasksQuantity += criticalTasksFound;
		}
	}
}
