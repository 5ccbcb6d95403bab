/*
 * Records, for each simulation iteration, the path weight of chosen nodes: the project end node
 * plus every configured milestone, task and summary target. Initialize builds one list per node in
 * a TimeDataCollecter and publishes the collecter as a model property. Each Apply call then
 * appends one adapted duration per enabled node. Finish drops the lookups, but the collecter stays
 * in the model. Initialize reads the summary target map, so the summary adapter filter must have
 * run first.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// This is a filter to create the data collecting obect
	/// </summary>
	internal class SimulationDataCollectionFilter : ModelFilter
	{
		private IDictionary<RelationshipAnchor,Node> relAnchors2Nodes;
		private IDictionary<Guid,Node> summaryTargetToNodeMap;
		private TimeDataCollecter collecter;
		private IResultTimeAdapter resultAdapter;
		private IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> extRiskGenerators;
		
		override public void Initialize(Model projectModel)
		{
			RiskConfig simConfig = (RiskConfig) projectModel.modelProperty["riskSimulationConfig"];
			relAnchors2Nodes = (IDictionary<RelationshipAnchor, Node>)projectModel.modelProperty["relanchorsToNodesDictionary"];
			summaryTargetToNodeMap = (IDictionary<Guid,Node>) projectModel.modelProperty["summaryTargetToNodeMap"];
			extRiskGenerators = (IDictionary<ExternalRiskAssociation,ExternalRiskFactorGeneration>) projectModel.modelProperty["externalTimeRiskRandomGenerator"];
			
			collecter = new TimeDataCollecter();
			//Create a handle to the project end date
			int topologicalLength = projectModel.graphModel.topologicalOrder.Length-1;
			// The last entry of the topological order is the project end node; summary nodes are
			// inserted before it, so it stays last.
			Node projectEndNode = projectModel.graphModel.topologicalOrder[topologicalLength];
			
			//add the project end node data collection
			collecter.nodesDurationData.Add(projectEndNode,new List<double>());
			
			//Add Milestones
			if(simConfig.time_simulation.milestones_config != null)
			{
				foreach(Config.Milestone milestoneConfig in simConfig.time_simulation.milestones_config)
				{
					Guid id = new Guid(milestoneConfig.id);
					Selledor.Baseline.ProjectModel.Milestone modelMilestone = projectModel.projectDigest.guidToMilestone[id];
					Node modelMilestoneNode = relAnchors2Nodes[modelMilestone];
					
					// The capacity is the iteration count because each Apply appends one value. A
					// node configured twice, or already added, makes Add throw.
					collecter.nodesDurationData.Add(modelMilestoneNode,new List<double>(simConfig.time_simulation.iterations));
				}
			}
			
			//Add tasks
			if(simConfig.time_simulation.tasks_config != null)
			{
				foreach(Config.Task taskConfig in simConfig.time_simulation.tasks_config)
				{
					Guid id = new Guid(taskConfig.id);
					Selledor.Baseline.ProjectModel.Task modelTask = projectModel.projectDigest.guidToTask[id];
					// A task maps to the node of its last step marker.
					Node modelTaskNode =relAnchors2Nodes[(RelationshipAnchor)modelTask.StepMarkers[modelTask.StepMarkers.Count-1]];
					
					collecter.nodesDurationData.Add(modelTaskNode,new List<double>(simConfig.time_simulation.iterations));
				}
			}
			
			//Add Summary targets
			if(simConfig.time_simulation.summaries_config != null)
			{
				foreach(Config.Summary summaryConfig in simConfig.time_simulation.summaries_config)
				{
					Guid id = new Guid(summaryConfig.id);
					// Summary nodes come from the map built by the summary adapter filter, not
					// from relAnchors2Nodes.
					Node modelSummaryTargetNode = summaryTargetToNodeMap[id];
					collecter.nodesDurationData.Add(modelSummaryTargetNode,new List<double>(simConfig.time_simulation.iterations));
				}
			}
			
			//Add the collect to the model
			projectModel.modelProperty.Add("timeSimulationCollecter",collecter);
			// Each raw path weight passes through this adapter before it is stored.
			resultAdapter = (IResultTimeAdapter) projectModel.modelProperty["resultAdapter"];
		}
		
		override public void Apply(Model projectModel)
		{
			foreach(KeyValuePair<Node,List<double>> pair in collecter.nodesDurationData)
			{
				// Disabled nodes are skipped, so their lists can end up shorter than the iteration
				// count.
				if(pair.Key.enabled)
				{
					//Get the node duration and add it to the list
					double duration = pair.Key.pathWeight;
					pair.Value.Add(resultAdapter.AdaptDuration(duration));
				}
				
			}
		}
		
		override public void Finish()
		{
			// Only references are cleared; the collecter stays reachable through the model
			// property.
			relAnchors2Nodes = null;
			summaryTargetToNodeMap =  null;
			resultAdapter = null;
			extRiskGenerators = null;
		}
	}
}
