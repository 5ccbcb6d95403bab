using System;
using System.Collections.Generic;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// Description of MonteCarloSummaryTargetModelAdapterFilter.
	/// </summary>
	public class MonteCarloSummaryTargetModelAdapterFilter : ModelFilter
	{
		private IDictionary<Guid, Node> summaryTargetToNodeMap;
		private IDictionary<RelationshipAnchor,Node> relAnchors2Nodes;
		
		
		
		/// <summary>
		/// Adds one node per configured summary, fed by zero-weight edges from the last step marker
		/// of each of its leaf entities, and publishes the map under "summaryTargetToNodeMap". Runs
		/// once per model; a second run would add the nodes again and make the final Add throw on
		/// the existing key.
		/// </summary>
		override public void Apply(Model projectModel)
		{
			/*This filter only creates a verx for summaries. Since summaries are rare the number of duplicated nodes should be low. Since the nodes
			 * will be marked as disabled and they do not take part in the simulation. The topological order has to be sorted accordingly. The nodes has
			 * nodes should then be put before the final node.*/
			
			
			RiskConfig simConfig = (RiskConfig) projectModel.modelProperty["riskSimulationConfig"];
			relAnchors2Nodes = (IDictionary<RelationshipAnchor, Node>)projectModel.modelProperty["relanchorsToNodesDictionary"];
			
			//map summaries Id:s to summary nodes
			summaryTargetToNodeMap = new Dictionary<Guid, Node>();
			
			if(simConfig.time_simulation.summaries_config != null)
			{
				foreach(Config.Summary summaryConfig in simConfig.time_simulation.summaries_config)
				{
					//Create dummy node for the summary
					Guid id = new Guid(summaryConfig.id);
					// Throws KeyNotFoundException if the configured id names no summary in the
					// digest; a malformed id string already throws in the Guid constructor.
					Selledor.Baseline.ProjectModel.Summary summary = projectModel.projectDigest.guidToSummary[id];
					
					IList<LeafEntity> leafEntities = projectModel.projectDigest.summaryDigest[summary];
					
					//Summary representation node is enabled!!
					Node milestoneNode = new Node(default(Guid),0,NodeType.SUMMARY_REPRESENTATION,summary.Name);
					//To the dictionary
					summaryTargetToNodeMap.Add(summary.Id,milestoneNode);
					
					foreach(LeafEntity task in leafEntities)
					{
						// The last step marker is taken as the task's finish anchor; a leaf entity
						// with no step markers would index -1 and throw.
						Node predecesorTaskNode = relAnchors2Nodes[(RelationshipAnchor) task.StepMarkers[task.StepMarkers.Count-1]];
						// A zero planned weight keeps planned path sums unchanged when a path
						// passes through this node.
						Edge fakeEdgeFromTaskNode = new Edge(predecesorTaskNode,milestoneNode,0);
						fakeEdgeFromTaskNode.plannedWeigth = 0.0;
						//Add the edge
						Array.Resize(ref milestoneNode.predecessors,milestoneNode.predecessors.Length+1);
						milestoneNode.predecessors[milestoneNode.predecessors.Length-1] = fakeEdgeFromTaskNode;
						//Add the edge to the last
						Array.Resize(ref predecesorTaskNode.sucessors,predecesorTaskNode.sucessors.Length+1);
						predecesorTaskNode.sucessors[predecesorTaskNode.sucessors.Length-1] = fakeEdgeFromTaskNode;
					}
					//Resize project toplogical order to contain the added node
					int topologicalLength = projectModel.graphModel.topologicalOrder.Length+1;
					// The new node must follow every predecessor in the topological order, so it
					// goes just before the project end node, which stays last. Example: order [S,
					// A, B, E] becomes [S, A, B, N, E].
					Array.Resize(ref projectModel.graphModel.topologicalOrder,topologicalLength);
					//Put the node before the last node in the topological order
					projectModel.graphModel.topologicalOrder[topologicalLength-1] = projectModel.graphModel.topologicalOrder[topologicalLength-2];
					projectModel.graphModel.topologicalOrder[topologicalLength-2] = milestoneNode;
				}
				
			}
			
			// Add, not indexer: throws if the key already exists. SimulationDataCollectionFilter
			// reads this key, so this filter has to run before it.
			projectModel.modelProperty.Add("summaryTargetToNodeMap",summaryTargetToNodeMap);
		}
	}
}
