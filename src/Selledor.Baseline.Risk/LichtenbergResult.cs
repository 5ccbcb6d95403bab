/*
 * Computes schedule risk results for a project model and adds them to a result bag: mean and
 * variance of duration, plus ranked "pareto" breakdowns of where that variance comes from. Apply
 * reads the time-simulation config and chooses one graph node per requested entry: the last node
 * for the project, the milestone's node, or a task's last enabled step end. Summaries instead go
 * through a helper. For each chosen node, GantNodeResult first resets and recomputes criticality
 * flags and indices on the shared node and edge objects. It then reads those values to build the
 * distribution and the entity, path and variance paretos. Each target overwrites the flags of the
 * previous one, so these calls must stay in this order, one target at a time.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;
using EntityType = Selledor.Baseline.Risk.Result.EntityType;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// A model filter whose BaseDate, OutputResultBag and ResultsConfiguration must be set before
	/// Apply runs, since Apply and its helpers read them without checks.
	/// </summary>
	public class LichtenbergResult : ModelFilter
	{
		
		public Selledor.Utils.Time.TimePoint BaseDate {
			get{ return this.baseDate; }
			set{ this.baseDate = value; }
		}


		public ResultBag OutputResultBag {
			get{ return this.outputResultBag; }
			set{ this.outputResultBag = value; }
		}

		public RiskConfig ResultsConfiguration {
			get{ return resultsConfiguration; }
			set{ resultsConfiguration = value; }
		}

		public override void Apply (Model projectModel)
		{
			ResultCollection resultCollection = new ResultCollection ();

			IDictionary<Guid, Selledor.Baseline.ProjectModel.Task> guidToTask = projectModel.projectDigest.guidToTask;
			IDictionary<Guid, Selledor.Baseline.ProjectModel.Milestone> guidToMilestone = projectModel.projectDigest.guidToMilestone;
			// Both modelProperty entries must exist and have these types, or the indexer or the
			// cast throws before any result is built.
			IDictionary<RelationshipAnchor, Node> anchorToNode = (IDictionary<RelationshipAnchor, Node>)projectModel.modelProperty ["relanchorsToNodesDictionary"];
			resultAdapter = (IResultTimeAdapter)projectModel.modelProperty ["resultAdapter"];
			Node[] topologicalOrder = projectModel.graphModel.topologicalOrder;

			// Kept in a field because the pareto and variance helpers read
			// graphModel.globalExternalRisks from it rather than taking it as a parameter.
			this.projectModel = projectModel;
			// time_simulation is read here only when present, so a configuration without
			// time_simulation skips the time results.
			this.includeErInPareto = this.resultsConfiguration.time_simulation != null
				&& this.resultsConfiguration.time_simulation.include_er_in_pareto;

			if (resultsConfiguration.time_simulation != null) {
				TimeSimulation timeConfig = resultsConfiguration.time_simulation;
				resultCollection.time_risk_result = new TimeRiskResult ();

				//project duration
				if (timeConfig.base_config != null) {
					// The last node in topological order stands for the whole project, so its
					// result is the project duration.
					resultCollection.time_risk_result.project_duration = GantNodeResult (projectModel.graphModel.topologicalOrder.Length - 1,
						projectModel,
						timeConfig.base_config);
				}

				//mileston duration
				if (timeConfig.milestones_config != null) {
					List<MilestoneResult> milestoneResults = new List<MilestoneResult> ();
					foreach (Selledor.Baseline.Risk.Config.Milestone record in timeConfig.milestones_config) {
						Guid entityId = new Guid (record.id);
						SimulationConfig milconfig = record.config;
						// An id missing from either dictionary throws instead of being skipped;
						// new Guid also throws on a badly formed id string.
						int p = anchorToNode [guidToMilestone [entityId]].order;
						// Milestones whose node is disabled get no result at all, so
						// milestones_duration can be shorter than milestones_config.
						if (!topologicalOrder [p].enabled)
							continue;
						MilestoneResult milestonResult = new MilestoneResult ();
						milestonResult.id = record.id;
						milestonResult.result = GantNodeResult (p,
							projectModel,
							milconfig);
						milestoneResults.Add (milestonResult);
					}
					resultCollection.time_risk_result.milestones_duration = milestoneResults.ToArray ();
				}

				//task duration
				if (timeConfig.tasks_config != null) {
					List<TaskResult> teasResults = new List<TaskResult> ();
					foreach (Selledor.Baseline.Risk.Config.Task record in timeConfig.tasks_config) {
						Guid entityId = new Guid (record.id);
						SimulationConfig taskConfig = record.config;
						Selledor.Baseline.ProjectModel.Task task = guidToTask [entityId];
						int p = -1;
						// Steps are scanned from the last one back, so the result is for the end
						// of the latest step whose end node is enabled; earlier enabled steps are
						// ignored once one is found.
						for (int i = task.StepCount() - 1; i >= 0; i--) {
							int lastNodeIndex = anchorToNode [task.Steps [i].End].order;
							if (topologicalOrder [lastNodeIndex].enabled) {
								p = lastNodeIndex;
								break;
							}
						}
						// A task with no enabled step end is left out of tasks_duration instead of
						// getting an empty result.
						if (p > -1) {
							TaskResult taskResult = new TaskResult ();
							taskResult.id = record.id;
							taskResult.result = GantNodeResult (p,
								projectModel,
								taskConfig);
							teasResults.Add (taskResult);
						}
					}
					resultCollection.time_risk_result.tasks_duration = teasResults.ToArray ();
				}

				//summary duration
				if (timeConfig.summaries_config != null) {
					List<SummaryResult> summaryResults = new List<SummaryResult> ();
					foreach (Selledor.Baseline.Risk.Config.Summary record in timeConfig.summaries_config) {
						Guid entityId = new Guid (record.id);
						SummaryResult summaryResult = new SummaryResult ();
						summaryResult.id = record.id;
						// Summaries do not use the node graph walk; their distribution comes from
						// LichtenbergSummaryRiskHelper instead.
						summaryResult.result = ComputeSummaryMeanAndVariance (entityId, projectModel);
						summaryResults.Add (summaryResult);
					}
					resultCollection.time_risk_result.summaries_duration = summaryResults.ToArray ();
				}
			}

			// This runs outside the time_simulation check, so it is marked finished only when
			// time_risk_result was created above.
			if (resultCollection.time_risk_result != null)
				resultCollection.time_risk_result.finished = true;
			// One ResultCollection is added per Apply call; when time_simulation is null it is
			// added with time_risk_result still null.
			outputResultBag.AddNewResult (resultCollection);
		}

		/// <summary>
		/// Builds the result for one node. InitializeGraph must run before PropagateCI, and both
		/// before the rest, because the mean, variance and pareto steps read the flagC,
		/// criticalityIndex and priorityFigure values those two write into the shared graph for
		/// this index.
		/// </summary>
		private RiskResult GantNodeResult (int index, Model projectModel, SimulationConfig nodeConfig)
		{			
			int k = resultsConfiguration.time_simulation.paretto_size;
			Node[] nodes = projectModel.graphModel.topologicalOrder;
			InitializeGraph (index, nodes);
			PropagateCI (index, nodes);
			double globalErVarFactor, gloablErPositiveInfluence;
			RiskResult result = ComputeMeanAndVariance (index, nodes, out globalErVarFactor,out gloablErPositiveInfluence);
			// The planned path weight is cast to long, so any fractional part is dropped, not
			// rounded.
			result.planned_duration = (long)nodes [index].plannedPathWeight;
			result.planned_durationSpecified = true;

			if (nodeConfig.entity_pareto) {
				// Each pareto is taken from its raw shares and then corrected by the share of
				// variance that global external risks added, using the two values
				// ComputeMeanAndVariance returned.
				result.entity_pareto = AdjustParetoValues(ComputeTaskParetto (k, index, nodes),globalErVarFactor,gloablErPositiveInfluence);
			}
			if (nodeConfig.path_pareto) {
				result.path_pareto = AdjustParetoValues(ComputePathParetto (k, index, nodes),globalErVarFactor,gloablErPositiveInfluence);
			}
			if (nodeConfig.variance_pareto) {
				result.variance_pareto = AdjustParetoValues(ComputeVariancePareto (k, index, nodes),globalErVarFactor,gloablErPositiveInfluence);
			}
			// The same base date is stamped on every node result, so BaseDate must be set before
			// Apply.
			result.base_date = this.baseDate.GetRealDate();
			result.base_dateSpecified = true;
			return result;
		}

		/// <summary>
		/// Splits part of each task entry's share between best and worst case in the same ratio as
		/// the global external risks, leaving its total share unchanged. With a factor of zero the
		/// array is returned as is.
		/// </summary>
		private Entity[] AdjustParetoValues (Entity[] pareto, double globalErVarFactor, double gloablErPositiveInfluence){

			if (globalErVarFactor == 0)
				return pareto;

			// sum ends as the combined share of all non-global entries, for example 0.75 when
			// global entries hold 0.25.
			double sum = 1;
			foreach (Entity item in pareto) {
				if (item.type == EntityType.Global) {
					sum -= item.percentage;
				}
			}
				
			foreach (Entity entity in pareto) {
				if (entity.type != EntityType.Global) {
					// Example: factor 0.2, sum 0.75 and a 0.3 entry give var 0.08. With an even
					// 0.5/0.5 split and global influence 1, positive becomes 0.3*(0.92*0.5+0.08) =
					// 0.162 and negative 0.138, still adding up to 0.3.
					double var = globalErVarFactor * (entity.percentage / sum);
					double posPerc = entity.positive_percentage/entity.percentage;
					double negPerc = entity.negative_percentage/entity.percentage;
					entity.positive_percentage = entity.percentage * ((1-var)*posPerc + var *gloablErPositiveInfluence);
					entity.negative_percentage = entity.percentage * ((1-var)*negPerc + var *(1 - gloablErPositiveInfluence));
				}
			}
			return pareto;
		}
		/// <summary>
		/// Same blend for paths, but path shares are used directly because path lists hold no
		/// global entries to exclude.
		/// </summary>
		private Result.Path[] AdjustParetoValues (Result.Path[] pareto, double globalErVarFactor, double gloablErPositiveInfluence){


			if (globalErVarFactor == 0)
				return pareto;

			foreach (Result.Path entry in pareto) {
				double var = globalErVarFactor * entry.percentage ;
				double posPerc = entry.positive_percentage/entry.percentage;
				double negPerc = entry.negative_percentage/entry.percentage;
				entry.positive_percentage = entry.percentage * ((1-var)*posPerc + var *gloablErPositiveInfluence);
				entry.negative_percentage = entry.percentage * ((1-var)*negPerc + var *(1 - gloablErPositiveInfluence));
			}
			return pareto;
		}

		/// <summary>
		/// Ranks tasks and external risks by raw variance over every edge that reaches the target
		/// going backwards. Unlike the entity pareto, it does not weight by criticality index.
		/// Returns at most k entries, largest share first.
		/// </summary>
		private Entity[] ComputeVariancePareto (int k, int index, Node[] nodes)
		{
			Dictionary<Guid,Entity> varMap = new Dictionary<Guid, Entity> ();
			double sumVar = 0;
			ISet<Node> nodeSet = new HashSet<Node> ();
			nodeSet.Add (nodes [index]);
			// Walking backwards in topological order means every successor of a node is processed
			// first, so nodeSet already holds any node that can reach the target.
			for (int i = index; i >= 0; i--) {
				Node node = nodes [i];
				if (nodeSet.Contains (node)) {
					foreach (Edge precEdge in node.predecessors) {

						// Sources are added whether or not the edge or node is enabled, so
						// reachability here ignores the enabled flags.
						nodeSet.Add (precEdge.source);

						if (precEdge.step != null) {

							double var;

							// With includeErInPareto, the task variance already includes the
							// effect of global external risks; otherwise the edge's original
							// variance is used.
							if(this.includeErInPareto)
								var = precEdge.globalAffectedInherentRisk.Var;
							else
								var = precEdge.originalVar;

							if (var > 0) {
								Entity entry;
								if (varMap.ContainsKey (precEdge.step.Task.Id))
									entry = varMap [precEdge.step.Task.Id];
								else {
									entry = new Entity ();
									entry.id = precEdge.step.Task.Id.ToString ();
									entry.type = EntityType.Task;
									entry.name = precEdge.step.Task.Name;
									varMap [precEdge.step.Task.Id] = entry;
								}
								entry.percentage += var;
								entry.negative_percentage += var * precEdge.worstCaseContribution; 
								entry.positive_percentage += var * precEdge.bestCaseContribution;
								sumVar += var;
							}

							// Edge-level external risks are collected by risk id as Global
							// entries, so a risk on several edges adds up into one entry.
							foreach (ExternalRiskValues extRisk in precEdge.externalRisks) {
								double var2 = extRisk.efectiveVar;
								if (var2 > 0) {
									Entity entry;
									if (varMap.ContainsKey (extRisk.risk.Id))
										entry = varMap [extRisk.risk.Id];
									else {
										entry = new Entity ();
										entry.id = extRisk.risk.Id.ToString ();
										entry.type = EntityType.Global;
										entry.name = extRisk.risk.Name;
										varMap [extRisk.risk.Id] = entry;
									}
									entry.percentage += var2;
									entry.negative_percentage += var2 * extRisk.worstCaseContribution; 
									entry.positive_percentage += var2 * extRisk.bestCaseContribution;
									sumVar += var2;
								}
							}

						}

					}
				}
			}


			// Project-level global risks are assigned by id, so one with the same id as an
			// edge-level entry replaces it, though sumVar keeps both amounts.
			foreach (ExternalRiskValues entry in this.projectModel.graphModel.globalExternalRisks) {
				Entity raw = new Entity ();
				raw.id = entry.risk.Id.ToString ();
				raw.name = entry.risk.Name;
				raw.type = EntityType.Global;
				raw.percentage = entry.efectiveVar;
				raw.negative_percentage = raw.percentage * entry.worstCaseContribution;
				raw.positive_percentage = raw.percentage * entry.bestCaseContribution;
				varMap [entry.risk.Id] = raw;
				sumVar += entry.efectiveVar;
			}

			foreach (Entity entry in varMap.Values) {
				// value keeps the raw variance before percentage is scaled to a share of sumVar.
				entry.value = entry.percentage;
				entry.valueSpecified = true;
				entry.percentage = entry.percentage / sumVar;
				entry.positive_percentage = entry.positive_percentage / sumVar;
				entry.negative_percentage = entry.negative_percentage / sumVar;
				entry.total_value = sumVar;
			}

			Entity[] parettoVarValues = new Entity[varMap.Values.Count];
			varMap.Values.CopyTo (parettoVarValues, 0);
			// Sorted by percentage, largest first; equal shares keep no defined relative order.
			Array.Sort (parettoVarValues, delegate(Entity a, Entity b) {
				return	a.percentage < b.percentage ? 1 :
						a.percentage > b.percentage ? -1 : 0; });
			// Only the k largest shares are kept, but they stay scaled by the full sumVar, so they
			// can add up to less than 1.
			if (parettoVarValues.Length > k) {
				Array.Resize<Entity> (ref parettoVarValues, k);
			}

			return parettoVarValues;
		}

		/// <summary>
		/// Ranks tasks and external risks by variance times criticality index, over edges
		/// PropagateCI marked for this target. Each contribution is weighted by how often its edge
		/// lies on the critical route.
		/// </summary>
		private Entity[] ComputeTaskParetto (int k, int index, Node[] nodes)
		{

			Dictionary<Guid,Entity> pathMap = new Dictionary<Guid, Entity> ();
			double sumVar = 0;

			foreach (Node node in nodes) {
			
				if (!node.enabled)
					continue;

				foreach (Edge succEdge in node.sucessors) {

					// Only enabled step edges into enabled nodes that PropagateCI flagged count;
					// edges without a step contribute nothing.
					if (succEdge.enabled && succEdge.dest.enabled
					    && succEdge.step != null && succEdge.flagC) {
						double var;

						if(this.includeErInPareto)
							var = succEdge.globalAffectedInherentRisk.Var * succEdge.criticalityIndex;
						else
							var = succEdge.originalVar * succEdge.criticalityIndex;

						if (var > 0) {
							Entity entry;
							if (pathMap.ContainsKey (succEdge.step.Task.Id))
								entry = pathMap [succEdge.step.Task.Id];
							else {
								entry = new Entity ();
								entry.id = succEdge.step.Task.Id.ToString ();
								entry.type = EntityType.Task;
								entry.name = succEdge.step.Task.Name;
								pathMap [succEdge.step.Task.Id] = entry;
							}
							entry.percentage += var;
							entry.negative_percentage += var * succEdge.worstCaseContribution;
							entry.positive_percentage += var * succEdge.bestCaseContribution;
							sumVar += var;
						}

						foreach (ExternalRiskValues extRisk in succEdge.externalRisks) {
							// Edge-level external risks are weighted by the same criticality index
							// as the edge's task.
							double var2 = succEdge.criticalityIndex * extRisk.efectiveVar;
							if (var2 > 0) {
								Entity entry;
								if (pathMap.ContainsKey (extRisk.risk.Id))
									entry = pathMap [extRisk.risk.Id];
								else {
									entry = new Entity ();
									entry.id = extRisk.risk.Id.ToString ();
									entry.type = EntityType.Global;
									entry.name = extRisk.risk.Name;
									pathMap [extRisk.risk.Id] = entry;
								}
								entry.percentage += var2;
								entry.negative_percentage += var2 * extRisk.worstCaseContribution; 
								entry.positive_percentage += var2 * extRisk.bestCaseContribution;
								sumVar += var2;
							}
						}
					}
				}
			}

			// Project-level risks are added unweighted by criticality and by id assignment, as in
			// the variance pareto.
			foreach(ExternalRiskValues entry in this.projectModel.graphModel.globalExternalRisks){
				Entity raw = new Entity ();
				raw.id = entry.risk.Id.ToString ();
				raw.name = entry.risk.Name;
				raw.type = EntityType.Global;
				raw.percentage = entry.efectiveVar;
				raw.negative_percentage = raw.percentage * entry.worstCaseContribution;
				raw.positive_percentage = raw.percentage * entry.bestCaseContribution;
				pathMap [entry.risk.Id] = raw;
				sumVar += entry.efectiveVar;
			}


			foreach (Entity entry in pathMap.Values) {
				entry.percentage = entry.percentage / sumVar;
				entry.positive_percentage = entry.positive_percentage / sumVar;
				entry.negative_percentage = entry.negative_percentage / sumVar;
				entry.total_value = sumVar;
			}

			Entity[] parettoPathValues = new Entity[pathMap.Values.Count];
			pathMap.Values.CopyTo (parettoPathValues, 0);
			Array.Sort (parettoPathValues, delegate(Entity a, Entity b) {
				return	a.percentage < b.percentage ? 1 :
						a.percentage > b.percentage ? -1 : 0; });
			if (parettoPathValues.Length > k) {
				Array.Resize<Entity> (ref parettoPathValues, k);
			}
			return parettoPathValues;
		}

		/// <summary>
		/// Totals for one start-to-target path: summed global-affected variance, summed best and
		/// worst case contributions, and the smallest edge criticality index.
		/// </summary>
		private class PathValues
		{
			public double criticalityIndex;
			public double variance;
			public double bestCaseContribution;
			public double worstCaseContribution;
			public double paretoValue;
			public List<Edge> edges;

			public PathValues (IEnumerable<Edge> edgeList)
			{
				this.edges = new List<Edge> (edgeList);
				this.variance = 0;
				this.bestCaseContribution = 0;
				this.worstCaseContribution = 0;
				// Starts at positive infinity so the first edge's index always replaces it; the
				// path is only as critical as its least critical edge.
				this.criticalityIndex = double.PositiveInfinity;
				foreach(Edge edge in this.edges) {
					variance += edge.globalAffectedInherentRisk.Var;

					if(!double.IsNaN(edge.bestCaseContribution))
						bestCaseContribution += edge.bestCaseContribution;

					if(!double.IsNaN(edge.worstCaseContribution))
						worstCaseContribution += edge.worstCaseContribution;

					if (edge.criticalityIndex < this.criticalityIndex) {
						this.criticalityIndex = edge.criticalityIndex;
					}
				}
				// paretoValue ranks paths: for example variance 4 with a minimum index of 0.5
				// gives 2.
				paretoValue = variance * criticalityIndex;

				//normalize best and worst case contribution in such a way that their
				//proportions are preserved and their sum = 1
				double acum = bestCaseContribution + worstCaseContribution;
				// Example: best 2 and worst 6 become 0.25 and 0.75.
				double newBestCaseContribution = bestCaseContribution / acum;
				double newWorstCaseContribution = worstCaseContribution / acum;
				bestCaseContribution = newBestCaseContribution;
				worstCaseContribution = newWorstCaseContribution;
			}
		}

		/// <summary>
		/// Depth-first search from n along enabled, flagged edges into enabled, flagged nodes,
		/// recording one PathValues each time the target order is reached. Every distinct path is
		/// listed, so the work grows with the number of paths, not nodes.
		/// </summary>
		private void ComputeAllPaths (Node n, List<PathValues> paths, int index, Stack<Edge> stack)
		{

			if (n.order == index) {
				// Enumerating a Stack yields the last pushed edge first, so the stored edges run
				// from the target back to the start.
				paths.Add (new PathValues (stack));
				return;
			}
			foreach (Edge edge in n.sucessors) {
				if (edge.enabled && edge.flagC && edge.dest.enabled && edge.dest.flagC) {					
					stack.Push (edge);
					ComputeAllPaths (edge.dest, paths, index, stack);
					stack.Pop ();
				}
			}
		}

		/// <summary>
		/// Lists every flagged path from the first node to the target and keeps the top `size` by
		/// paretoValue. Each kept path gets its share of the total and the milestones and step
		/// markers it passes through.
		/// </summary>
		private Result.Path[] ComputePathParetto_AllPath (int size, int index, Node[] nodes)
		{

			List<PathValues> paths = new List<PathValues> ();
			ComputeAllPaths (nodes [0], paths, index, new Stack<Edge> ()); 
			// Math.Sign turns the difference into a comparison result, giving a largest-first
			// order.
			paths.Sort (delegate (PathValues a, PathValues b) {
				return Math.Sign (b.paretoValue - a.paretoValue);
			});

			//trimming
			List<Result.Path> definitivePaths = new List<Result.Path> ();
			for (int i = 0; i < size && i < paths.Count; i++) {
				PathValues path = paths [i];
				// Paths with zero paretoValue are dropped even if fewer than `size` remain.
				if (path.paretoValue > 0) {
					Result.Path entry = new Result.Path ();
					entry.percentage = path.paretoValue;
					entry.negative_percentage = entry.percentage * path.worstCaseContribution;
					entry.positive_percentage = entry.percentage * path.bestCaseContribution;
					entry.valueSpecified = false;
					Stack<AnchorReference> anchorReferences = new Stack<AnchorReference> ();
					// Edges come target-first; pushing each anchor and then calling ToArray
					// reverses them again, so anchor_reference lists anchors from start to target.
					// The start node is never a destination, so it gets no anchor.
					foreach (Edge edge in path.edges) {
						Node dest = edge.dest;
						if (dest.type == NodeType.MILESTONE || dest.type == NodeType.STEP_MARKER) {
							AnchorReference anchorReference = new AnchorReference ();
							anchorReference.anchor = dest.anchor;
							anchorReference.id = dest.id.ToString ();
							if (dest.type == NodeType.STEP_MARKER) {
								anchorReference.type = AnchorReferenceType.Task;
								anchorReference.name = dest.entityName;
							}
							if (dest.type == NodeType.MILESTONE) {
								anchorReference.type = AnchorReferenceType.Milestone;
								anchorReference.name = dest.entityName;
							}
							anchorReferences.Push (anchorReference);
						}
					}
					entry.anchor_reference = anchorReferences.ToArray ();
					definitivePaths.Add (entry);
				}
			}



			//normalization
			double totalValue = 0;
			// The total covers every path found, not only the kept ones. With values 4, 3 and 1
			// and size 2, the kept shares are 0.5 and 0.375.
			foreach (PathValues entry in paths) {
				totalValue += entry.paretoValue;
			}

			foreach (Result.Path entry in definitivePaths) {
				entry.percentage = entry.percentage / totalValue;
				entry.negative_percentage = entry.negative_percentage / totalValue;
				entry.positive_percentage = entry.positive_percentage / totalValue;
				entry.total_value = totalValue;
			}

			return definitivePaths.ToArray ();
		}

		private Result.Path[] ComputePathParetto (int size, int index, Node[] nodes)
		{
			return ComputePathParetto_AllPath (size, index, nodes);
		}

		/// <summary>
		/// Turns the path labels from LabelKMostCriticalPaths into result paths for the target.
		/// Each share is the path's accumulated variance over accP, the total across all paths
		/// through the target.
		/// </summary>
		private Result.Path[] RetriveKMostCriticalPaths (int index, Node[] nodes)
		{
			Result.Path[] parettoPathValues = new Result.Path[nodes [index].pathValues.Length];
			Node target = nodes [index];
			// When the total is zero or less, an empty array is returned rather than entries with
			// undefined shares.
			double totalValue = target.accP;
			if (totalValue > 0) {
				for (int path = 0; path < target.pathValues.Length; path++) {
					Result.Path entry = new Result.Path ();
					Stack<AnchorReference> anchorReferences= new Stack<AnchorReference>();
					entry.percentage = target.pathValues [path].accumulatedVariance / totalValue;
					entry.total_value = totalValue;
					double posPerc = target.pathValues[path].bestCaseContribution /
						(target.pathValues [path].bestCaseContribution + target.pathValues [path].worstCasecontribution);
					double negPerc = target.pathValues[path].worstCasecontribution /
						(target.pathValues [path].bestCaseContribution + target.pathValues [path].worstCasecontribution);
					entry.positive_percentage = entry.percentage * posPerc; 
					entry.negative_percentage = entry.percentage * negPerc;
					int currIndex = index;
					int currPathIndex = path;
					// Follows the stored back links from the target to the start node, whose -1
					// index ends the loop. Pushing each anchor onto a stack gives start-to-target
					// order when it is turned into an array.
					while (currIndex != -1) {//for start node index = -1
						if (nodes [currIndex].type == NodeType.MILESTONE || nodes [currIndex].type == NodeType.STEP_MARKER) {
							AnchorReference anchorReference = new AnchorReference ();
							anchorReference.anchor = nodes [currIndex].anchor;
							anchorReference.id = nodes [currIndex].id.ToString ();
							if (nodes [currIndex].type == NodeType.STEP_MARKER) {
								anchorReference.type = AnchorReferenceType.Task;
								anchorReference.name = nodes [currIndex].entityName;
							}
							if (nodes [currIndex].type == NodeType.MILESTONE) {
								anchorReference.type = AnchorReferenceType.Milestone;
								anchorReference.name = nodes [currIndex].entityName;
							}

							anchorReferences.Push(anchorReference);
						}
						int tmp = nodes [currIndex].pathValues [currPathIndex].previousNodeIndex;
						currPathIndex = nodes [currIndex].pathValues [currPathIndex].previousNodePathIndex;
						currIndex = tmp;
					}
					entry.anchor_reference = anchorReferences.ToArray();
					parettoPathValues [path] = entry;
				}

				return parettoPathValues;
			}
			return new Result.Path[0];
		}

		/// <summary>
		/// Keeps, for each flagged node up to index, the `size` paths from node 0 with the largest
		/// accumulated variance. It also counts all paths and their total variance, without listing
		/// them all.
		/// </summary>
		private void LabelKMostCriticalPaths (int size, int index, Node[] nodes)
		{
			// Node 0 is treated as the single start: one empty path whose -1 links mark where
			// back-tracking stops.
			nodes [0].pathValues = new PathNodeValues[1];
			nodes [0].pathValues [0].accumulatedVariance = 0;
			nodes [0].pathValues [0].accumulatedMean = 0;
			nodes [0].pathValues [0].bestCaseContribution = 0;
			nodes [0].pathValues [0].worstCasecontribution = 0;
			nodes [0].pathValues [0].previousNodeIndex = -1; //-1 Start node
			nodes [0].pathValues [0].previousNodePathIndex = -1; //-1 No path to preceding
			nodes [0].accP = 0;
			nodes [0].pathCount = 1;

			for (int i = 1; i <= index; i++) {
				if (nodes [i].enabled && nodes[i].flagC) {
					Node node = nodes [i];
					List<PathNodeValues> buffer = new List<PathNodeValues> ();
					node.pathCount = 0;
					node.accP = 0;
					for (int j = 0; j < node.predecessors.Length; j++) {
						if (node.predecessors [j].enabled && node.predecessors[j].source.enabled
						    && node.predecessors [j].flagC && node.predecessors [j].source.flagC) {
							Edge precEdge = node.predecessors [j];
							Node pred = precEdge.source;
							int predIndex = pred.order;
							double localRisk;
							if(this.includeErInPareto)
								localRisk =	precEdge.globalAffectedInherentRisk.Var * precEdge.criticalityIndex;
							else
								localRisk = precEdge.originalVar * precEdge.criticalityIndex;
							// Each kept path of the predecessor is extended by this edge.
							// Predecessors come earlier in topological order, so their pathValues
							// are already set.
							for (int predPath = 0; predPath < pred.pathValues.Length; predPath++) {
								PathNodeValues nodeValues = new PathNodeValues ();
								nodeValues.accumulatedVariance = pred.pathValues [predPath].accumulatedVariance
								+ localRisk;
								nodeValues.accumulatedMean = pred.pathValues [predPath].accumulatedMean
								+ precEdge.inherentMean;
								nodeValues.previousNodeIndex = predIndex;
								nodeValues.previousNodePathIndex = predPath;
								nodeValues.bestCaseContribution = pred.pathValues [predPath].bestCaseContribution
								+ precEdge.bestCaseContribution;
								nodeValues.worstCasecontribution = pred.pathValues [predPath].worstCasecontribution
								+ precEdge.worstCaseContribution;
								buffer.Add (nodeValues);
							}
							node.pathCount += pred.pathCount;
							// accP adds this edge's risk once per path through the predecessor. A
							// predecessor with 2 paths and accP 5 over an edge with risk 1 adds 5
							// + 2*1 = 7.
							node.accP += pred.accP + pred.pathCount * localRisk;
						}
					}
					buffer.Sort (delegate(PathNodeValues a, PathNodeValues b) {
						return 
							a.accumulatedVariance > b.accumulatedVariance ? -1 :
							a.accumulatedVariance < b.accumulatedVariance ? 1 : 0; 
					});
					// Only the top `size` are kept, but pathCount and accP still cover every path.
					node.pathValues = new PathNodeValues[Math.Min (size, buffer.Count)];
					buffer.CopyTo (0, node.pathValues, 0, node.pathValues.Length);
				}
			}
		}

		/// <summary>
		/// The mean is the target's accMean. The variance is the sum of priorityFigure over flagged
		/// edges, with project-level external risks applied and then the user's adapter. It also
		/// returns the global risk factor and the best-case influence for the pareto adjustments.
		/// </summary>
		private RiskResult ComputeMeanAndVariance (int index, Node[] nodes, 
		                                           out double globalErVarFactor ,out double globalErInflunce)
		{
			RiskDistribution distribution = new RiskDistribution ();
			distribution.Mean = nodes [index].accMean;
			distribution.Var = 0;
			foreach (Node node in nodes) {
				if (node.enabled && node.flagC) {
					foreach (Edge edge in node.sucessors) {
						if (edge.enabled && edge.flagC) {
							// The running sum is clamped at zero after each edge, so a negative
							// figure can lower it but never below zero.
							distribution.Var = Math.Max (0, distribution.Var + edge.priorityFigure);
						}
					}
				}
			}




			//--------------------Apply External Risks at the Project Level---------------------------

			RiskDistribution globalRiskDistribution = LichtenbergExternalRiskFunctions
				.ApplyExternalRisks (distribution, projectModel.graphModel.globalExternalRisks, 
				                     affectEfectiveVariance:true, useSimplifiedFormula:false);
			// Share of the final variance that global external risks changed; going from 8 to 10
			// gives 2/10 = 0.2.
			globalErVarFactor = Math.Abs (globalRiskDistribution.Var - distribution.Var) / globalRiskDistribution.Var;
			distribution = globalRiskDistribution;

			double gloablErBestCaseContributionSum = 0;
			double gloablErWorseCaseContributionSum = 0;
			foreach (ExternalRiskValues entry in this.projectModel.graphModel.globalExternalRisks) {
				gloablErWorseCaseContributionSum += entry.worstCaseContribution;
				gloablErBestCaseContributionSum += entry.bestCaseContribution;
			}
			// Influence is the best-case share of the global risks, e.g. best 1 and worst 3 give
			// 0.25; with no contributions the neutral 0.5 is used.
			if (gloablErWorseCaseContributionSum + gloablErBestCaseContributionSum > 0) {
				globalErInflunce = gloablErBestCaseContributionSum /
					(gloablErWorseCaseContributionSum + gloablErBestCaseContributionSum);
			} else {
				globalErInflunce = 0.5;
			}

			//----------------- Aply the parameters of the user---------------

		
			RiskResult result = new RiskResult ();
			// The adapter is applied last, so it sees the variance after global external risks.
			distribution = resultAdapter.AdaptDistribution (distribution);
			result.mean = distribution.Mean;
			result.variance = distribution.Var;
			result.calculation_method = this.resultAdapter.CalculationMethod ();
			return result;
		}

		/// <summary>
		/// Combines the summary's distributions through LichtenbergSummaryRiskHelper and applies
		/// global external risks with both flags false. Unlike node results, it does not call
		/// AdaptDistribution and leaves planned_duration and the paretos unset.
		/// </summary>
		private RiskResult ComputeSummaryMeanAndVariance (Guid summaryId, Model projectModel)
		{
			RiskDistribution[] distributions = LichtenbergSummaryRiskHelper.GetSummaryRisks 
				(summaryId, projectModel);
			RiskDistribution distr = LichtenbergSummaryRiskHelper.ArrayRisk (distributions);
			RiskResult result = new RiskResult ();

			//apply global external risks
			distr = LichtenbergExternalRiskFunctions.ApplyExternalRisks 
				(distr, projectModel.graphModel.globalExternalRisks, false,false);


			result.mean = distr.Mean;
			result.variance = distr.Var;
			result.base_date = this.baseDate.GetRealDate();
			result.base_dateSpecified = true;
			result.calculation_method = this.resultAdapter.CalculationMethod ();
			return result;
		}

		/// <summary>
		/// Clears flags and criticality indices left from any earlier target on the shared graph,
		/// then marks only the target node. priorityFigure is not cleared, but later steps read it
		/// only on edges that are flagged again.
		/// </summary>
		private void InitializeGraph (int index, Node[] nodes)
		{ 
			for (int i = 0; i < nodes.Length; i++) {
				nodes [i].flagC = false;
				nodes [i].flagB = false;
				foreach (Edge edge in nodes [i].predecessors) {
					edge.flagC = false;
					edge.criticalityIndex = 0;
				}
			}
			nodes [index].flagB = nodes [index].flagC = true;
		}

		/// <summary>
		/// Walks backwards from the target, so each flagged node's successor edges have their
		/// indices before the node is reached. Every enabled predecessor edge is flagged and given
		/// the node's index times its local share.
		/// </summary>
		private void PropagateCI (int index, Node[] nodes)
		{
			for (int i = index; i >= 0; i--) {
				Node node = nodes [i];
				if (node.enabled && node.flagC) {
					double nodeCI = NodeCI (node);
					foreach (Edge edge in node.predecessors) {
						if (edge.enabled) {
							edge.flagC = true;
							edge.source.flagC = true;
							// Example: a target with edges of local index 0.7 and 0.3 gives them
							// 0.7 and 0.3; a source reached only by the 0.7 edge passes 0.7 on to
							// its own inputs.
							edge.criticalityIndex = nodeCI * edge.localCriticalityIndex;
							edge.priorityFigure = edge.inherentVar * edge.criticalityIndex;
						}
					}
				}
			}
		}

		/// <summary>
		/// The target counts as always critical (1). Any other node's index is the sum over its
		/// enabled, flagged outgoing edges, so a node feeding both the 0.7 and 0.3 edges gets 1.0.
		/// With no such edge it gets negative infinity.
		/// </summary>
		private double NodeCI (Node node)
		{
			if (node.flagB)
				return 1;
			else if (node.sucessors.Length == 1) {
				if (node.sucessors [0].enabled && node.sucessors [0].flagC)
					return node.sucessors [0].criticalityIndex;
				else
					return double.NegativeInfinity;
			} else if (node.sucessors.Length > 1) {
				double sum = 0;
				bool changed = false;
				foreach (Edge edge in node.sucessors) {
					if (edge.enabled && edge.flagC) {
						sum += edge.criticalityIndex;
						changed = true;
					}
				}
				if (changed)
					return sum;
				else
					return double.NegativeInfinity;
			}
			// Nodes other than the target are only flagged as the source of some edge, so they
			// reach this line only if they have no successors at all.
			throw new Exception ("The only node allowed to have got cero sucessors is the Finish node (f). Current node index: "
			+ node.order);
		}

		/// <summary>
		/// Receives one ResultCollection per Apply call.
		/// </summary>
		private ResultBag outputResultBag;
		private Selledor.Utils.Time.TimePoint baseDate; 
		/// <summary>
		/// Taken from modelProperty in Apply; it adapts node distributions and names the
		/// calculation method on every result.
		/// </summary>
		private IResultTimeAdapter resultAdapter;
		private Selledor.Baseline.Risk.Config.RiskConfig resultsConfiguration;
		/// <summary>
		/// Set by Apply and read by the pareto and variance helpers for project-level external
		/// risks.
		/// </summary>
		private Model projectModel;
		/// <summary>
		/// Chooses global-affected instead of original edge variance in the paretos; false whenever
		/// time_simulation is null.
		/// </summary>
		private bool includeErInPareto;

	}
}
