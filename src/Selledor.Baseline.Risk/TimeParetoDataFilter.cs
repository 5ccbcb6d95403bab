using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.Risk.Config;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// Description of TimeParetoDataFilter.
	/// </summary>
	internal class TimeParetoDataFilter : ModelFilter
	{
		private IDictionary<RelationshipAnchor,Node> relAnchors2Nodes;
		private TimeParetoDataCollecter paretoCollecter;
		private MCIndexDataCollecter mcIndexCollecter;
		private IDictionary<Selledor.Baseline.ProjectModel.Task, LeafEntityRiskGeneration> taskDurationGenerators;
		private IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> externalTimeRiskDigest;
		private ITimeAdapter timeAdapter;
		private RiskConfig riskConfig;
		
		
		/// <summary>
		/// Runs the bayesian simulation once up front to choose which paths, tasks and external
		/// risks are worth tracking. Apply then fills only those structures in each Monte Carlo
		/// iteration.
		/// </summary>
		public override void Initialize(Model projectModel)
		{
			riskConfig = (RiskConfig) projectModel.modelProperty["riskSimulationConfig"];
			relAnchors2Nodes = (IDictionary<RelationshipAnchor, Node>)projectModel.modelProperty["relanchorsToNodesDictionary"];
			externalTimeRiskDigest = (IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>)projectModel.modelProperty["externalTimeRiskRandomGenerator"];
			mcIndexCollecter = (MCIndexDataCollecter) projectModel.modelProperty["montecarloIndexDataCollecter"];
			
			paretoCollecter = new TimeParetoDataCollecter();
			
			
			// Virtual, so the portfolio subclass can supply results from the enterprise simulator.
			TimeRiskResult bayesianTimeRiskRes = ApplyBayesianRisk(projectModel,riskConfig);
			
			//Create bayesial pareto from project results
			if(riskConfig.time_simulation.base_config.path_pareto)
			{
				//Get project node
				int topologicaLength =projectModel.graphModel.topologicalOrder.Length;
				// Paths for the project node also get the finish node attached, since the project
				// duration ends there.
				Node projectNode = projectModel.graphModel.topologicalOrder[topologicaLength-1];
				//The value
				TimeParetoDataCollecter.PathSetDurarionValue pathDur = new TimeParetoDataCollecter.PathSetDurarionValue();
				FillBayesianPaths(bayesianTimeRiskRes.project_duration,pathDur,riskConfig,projectModel,true);
				//Put the path data into the path collecter
				paretoCollecter.nodesPathDurationData.Add(projectNode,pathDur);
			}
			if(riskConfig.time_simulation.base_config.entity_pareto || riskConfig.time_simulation.base_config.variance_pareto)
			{
				//Get project node
				int topologicaLength =projectModel.graphModel.topologicalOrder.Length;
				Node projectNode = projectModel.graphModel.topologicalOrder[topologicaLength-1];
				//The value
				TimeParetoDataCollecter.EntitySetDurationValue entitiyDur = new TimeParetoDataCollecter.EntitySetDurationValue();
				FillBayesianEntities(bayesianTimeRiskRes.project_duration,entitiyDur,riskConfig,projectModel);
				//Fill the external risks
				if(entitiyDur.externalRisks.Count>0)
				{
					// The overload without a task set walks every task in the digest, because the
					// whole project is influenced by every task.
					FillBayesianExternalRisks(entitiyDur,mcIndexCollecter.nodesTaskData[projectNode],riskConfig,projectModel);
				}
				//Put the path data into the path collecter
				paretoCollecter.nodesTaskDurationData.Add(projectNode,entitiyDur);
			}
			
			//Milestones
			if(riskConfig.time_simulation.milestones_config != null)
			{
				foreach(MilestoneResult result in bayesianTimeRiskRes.milestones_duration)
				{
					Guid id = new Guid(result.id);
					Selledor.Baseline.ProjectModel.Milestone projectMilestone = projectModel.projectDigest.guidToMilestone[id];
					Node projectNode = relAnchors2Nodes[projectMilestone];
					
					if(result.result.path_pareto != null)
					{
						TimeParetoDataCollecter.PathSetDurarionValue pathDur = new TimeParetoDataCollecter.PathSetDurarionValue();
						FillBayesianPaths(result.result,pathDur,riskConfig,projectModel,false);
						//Put the path data into the path collecter
						paretoCollecter.nodesPathDurationData.Add(projectNode,pathDur);
					}
					if(result.result.entity_pareto != null || result.result.variance_pareto != null)
					{
						TimeParetoDataCollecter.EntitySetDurationValue entitiyDur = new TimeParetoDataCollecter.EntitySetDurationValue();
						FillBayesianEntities(result.result,entitiyDur,riskConfig,projectModel);
						if(entitiyDur.externalRisks.Count>0)
						{
							// For milestones and tasks, only tasks that can influence this node
							// are considered.
							FillBayesianExternalRisks(entitiyDur,mcIndexCollecter.nodesTaskData[projectNode],riskConfig,projectModel,ModelUtils.GetInfluentialTasks(projectModel,projectNode));
						}
						//Put the path data into the path collecter
						paretoCollecter.nodesTaskDurationData.Add(projectNode,entitiyDur);
					}
				}
			}
			
			//Tasks
			if(riskConfig.time_simulation.tasks_config != null)
			{
				foreach(Risk.Result.TaskResult result in bayesianTimeRiskRes.tasks_duration)
				{
					Guid id = new Guid(result.id);
					Selledor.Baseline.ProjectModel.Task projectTask = projectModel.projectDigest.guidToTask[id];
					Node projectNode = relAnchors2Nodes[(RelationshipAnchor)projectTask.StepMarkers[projectTask.StepMarkers.Count-1]];
					
					if(result.result.path_pareto != null)
					{
						TimeParetoDataCollecter.PathSetDurarionValue pathDur = new TimeParetoDataCollecter.PathSetDurarionValue();
						FillBayesianPaths(result.result,pathDur,riskConfig,projectModel,false);
						//Put the path data into the path collecter
						paretoCollecter.nodesPathDurationData.Add(projectNode,pathDur);
					}
					if(result.result.entity_pareto != null || result.result.variance_pareto != null)
					{
						TimeParetoDataCollecter.EntitySetDurationValue entitiyDur = new TimeParetoDataCollecter.EntitySetDurationValue();
						FillBayesianEntities(result.result,entitiyDur,riskConfig,projectModel);
						if(entitiyDur.externalRisks.Count>0)
						{
							FillBayesianExternalRisks(entitiyDur,mcIndexCollecter.nodesTaskData[projectNode],riskConfig,projectModel,ModelUtils.GetInfluentialTasks(projectModel,projectNode));
						}
						//Put the path data into the path collecter
						paretoCollecter.nodesTaskDurationData.Add(projectNode,entitiyDur);
					}
				}
			}
			
			//First put it to the dictionary for the filters..
			projectModel.modelProperty.Add("paretoDataCollecter",paretoCollecter);
			
			// Read only after the collecter is published, so the duration generator filter can run
			// before or after this filter's Initialize, provided it has run before the first
			// Apply.
			taskDurationGenerators = (IDictionary<Selledor.Baseline.ProjectModel.Task, LeafEntityRiskGeneration>) projectModel.modelProperty["taskDurationRandomGenerator"];
			timeAdapter =  (ITimeAdapter) projectModel.modelProperty["timeAdapter"];
		}
		
		/// <summary>
		/// Runs once per iteration after the graph weights are computed; it reads the current edge
		/// weights and the current values held by the generators.
		/// </summary>
		override public void Apply(Model projectModel)
		{
			//Iterate the nodes in the collecter. The iteration of the collecter will move the estimations..
			foreach(KeyValuePair<Node,TimeParetoDataCollecter.PathSetDurarionValue> pair in paretoCollecter.nodesPathDurationData)
			{
				if(pair.Key.enabled)
				{
					//Only fill paths from enabled nodes!
					FillPathsDuration(projectModel,pair.Value);
				}
			}
			foreach(KeyValuePair<Node,TimeParetoDataCollecter.EntitySetDurationValue> pair in paretoCollecter.nodesTaskDurationData)
			{
				if(pair.Key.enabled)
				{
					//Only fill tasks from the enabled nodes!
					FillEntityDuration(projectModel,pair.Value);
				}
			}
		}
		
		override public void Finish()
		{
			relAnchors2Nodes = null;
			taskDurationGenerators = null;
			timeAdapter = null;
		}
		
		
		/// <summary>
		/// Maps a bayesian path onto graph nodes. It always starts at the first node in topological
		/// order. Milestone references use the milestone as the anchor, and task references use the
		/// step marker at the given anchor index.
		/// </summary>
		private Path CreatePath(Risk.Result.Path currentPath, Model projectModel,bool attachFinishNode)
		{
			Path modelPath = new Path();
			//Always attach start
			modelPath.AddLast(projectModel.graphModel.topologicalOrder[0]);
			
			foreach(Risk.Result.AnchorReference anchRef in currentPath.anchor_reference)
			{
				RelationshipAnchor nodeAnch = null;
				if(anchRef.type == Risk.Result.AnchorReferenceType.Milestone)
				{
					Guid id = new Guid(anchRef.id);
					//It's a milestone...
					nodeAnch = projectModel.projectDigest.guidToMilestone[id];
				}
				else
				{
					//It's task
					Guid id = new Guid(anchRef.id);
					Selledor.Baseline.ProjectModel.Task modelTask = projectModel.projectDigest.guidToTask[id];
					nodeAnch = modelTask.StepMarkers[anchRef.anchor];
				}
				Node modelNode = relAnchors2Nodes[nodeAnch];
				modelPath.AddLast(modelNode);
			}
			
			//Attach finish node if need it
			if(attachFinishNode)
			{
				modelPath.AddLast(projectModel.graphModel.topologicalOrder[projectModel.graphModel.topologicalOrder.Length-1]);
			}
			
			return modelPath;
		}
		
		/// <summary>
		/// This will propogate the path data to the routes
		/// </summary>
		private void FillPathsDuration(Model projectModel,TimeParetoDataCollecter.PathSetDurarionValue pathsDict)
		{
			// Sums the simulated edge weights between consecutive nodes. Example: edges of 2, 3
			// and 0 give 5, which is then compared with plannedDuration. Equal values increment
			// neither counter.
			foreach(KeyValuePair<Path,TimeParetoDataCollecter.PathDurationValue> pair in pathsDict.paths)
			{
				Path modelPath = pair.Key;
				TimeParetoDataCollecter.PathDurationValue durationValues = pair.Value;
				
				double pathDuration = 0.0;
				
				LinkedList<Node>.Enumerator nodeEnum = modelPath.PathNodes.GetEnumerator();
				// Assumes the path has at least one node, which CreatePath guarantees by always
				// adding the start node.
				nodeEnum.MoveNext();
				Node preNode = nodeEnum.Current;
				while(nodeEnum.MoveNext())
				{
					Node nextNode = nodeEnum.Current;
					//get the duration
					pathDuration += preNode.EdgeToSucessor(nextNode).weigth;
					preNode = nextNode;
				}
				
				//Add the pathDuration...
				durationValues.duration.Add(pathDuration);
				
				//Check with planned values
				if(pathDuration>durationValues.plannedDuration)
				{
					durationValues.moreThanPlannedTimes++;
				}
				else if(pathDuration<durationValues.plannedDuration)
				{
					durationValues.lessThanPlannedTimes++;
				}
			}
		}
		/// <summary>
		/// Fills the entities duration.
		/// </summary>
		/// <param name="projectModel">The project model.</param>
		/// <param name="taskDuration">The task duration.</param>
		private void FillEntityDuration(Model projectModel, TimeParetoDataCollecter.EntitySetDurationValue taskDuration)
		{
			//Tasks
			foreach(KeyValuePair<Selledor.Baseline.ProjectModel.Task,TimeParetoDataCollecter.TaskDurationValue> pair in taskDuration.tasks)
			{
				Selledor.Baseline.ProjectModel.Task modelTask = pair.Key;
				TimeParetoDataCollecter.TaskDurationValue values = pair.Value;
				//Get the matching Generator
				LeafEntityRiskGeneration riskRandomGenerator = taskDurationGenerators[modelTask];
				//get the planned duration
				double time = timeAdapter.GetDuration(modelTask.Start,modelTask.PlannedDuration);
				
				double genNumWRisk = riskRandomGenerator.generatedNumberWithExtRiskInfluence;
				double genNum = riskRandomGenerator.generatedNumber;
				
				//Choose which one to use..
				double dur;
				// include_er_in_pareto chooses between the duration with external risk applied and
				// the bare random duration.
				if(riskConfig.time_simulation.include_er_in_pareto)
				{
					dur = genNumWRisk;
				}
				else
				{
					dur = genNum;
				}
				
				
				//Add tools:
				values.duration.Add(dur);
				// The generated value is compared with the planned duration converted by the time
				// adapter, so both need to be in the same units.
				if(dur>time)
				{
					values.moreThanPlannedTimes++;
				}
				else if(dur<time)
				{
					values.lessThanPlannedTimes++;
				}
			}
			//External risks
			foreach(KeyValuePair<ExternalRisk,TimeParetoDataCollecter.ExternalRiskFactorValue> pair in taskDuration.externalRisks)
			{
				TimeParetoDataCollecter.ExternalRiskFactorValue value = pair.Value;
				//For the tasks which are affected by this risks...
				foreach(KeyValuePair<Selledor.Baseline.ProjectModel.Task,TimeParetoDataCollecter.TaskExternalRiskValue> innerPair in value.tasksAffected)
				{
					//Get planned time and task
					double taskDurBefore = taskDurationGenerators[innerPair.Key].generatedNumber;
					
					TimeParetoDataCollecter.TaskExternalRiskValue taskDurValue = innerPair.Value;
					//Get generator
					ExternalRiskFactorGeneration factor = externalTimeRiskDigest[taskDurValue.taskRiskAssociation];
					
					double factorValue = factor.generatedFactor;
					
					taskDurValue.taskDuration.Add(taskDurBefore);
					taskDurValue.taskDurationWithRiskInfluence.Add(taskDurBefore*factorValue);
					
					value.extRiskFactor.Add(factorValue);
					
					//Check with planned values
					double baseline = 1.0;
					if(factorValue>baseline)
					{
						taskDurValue.moreThanPlannedTimes++;
					}
					else if(factorValue<baseline)
					{
						taskDurValue.lessThanPlannedTimes++;
					}
				}
				
			}
		}
		//Calculates the predefined path duration
		private double GetPathPlannedDuration(Model projectModel,Path modelPath)
		{
			double pathDuration = 0.0;
			LinkedList<Node>.Enumerator nodeEnum = modelPath.PathNodes.GetEnumerator();
			nodeEnum.MoveNext();
			Node preNode = nodeEnum.Current;
			while(nodeEnum.MoveNext())
			{
				Node nextNode = nodeEnum.Current;
				//get the duration
				pathDuration += preNode.EdgeToSucessor(nextNode).plannedWeigth;
				preNode = nextNode;
			}
			
			return pathDuration;
		}
		/// <summary>
		/// Polymorphic call to the bayesian risk simulation
		/// </summary>
		/// <param name="projectModel"></param>
		/// <param name="monteCarloConfig"></param>
		/// <returns></returns>
		protected virtual TimeRiskResult  ApplyBayesianRisk(Model projectModel,RiskConfig monteCarloConfig)
		{
			LichtenbergRiskSimulator simulator = new LichtenbergRiskSimulator();
			SingleResultBag singleRes = new SingleResultBag();
			simulator.ResultBag = singleRes;
			
			simulator.PerformTimeRiskSimulation(projectModel.project,monteCarloConfig);
			return singleRes.GetConsolidatedResult().time_risk_result;
		}
		/// <summary>
		/// This will fill the duration values from bayesian simulation paths..
		/// </summary>
		private void FillBayesianPaths(RiskResult bayesianResult,TimeParetoDataCollecter.PathSetDurarionValue pathDuration,RiskConfig riskConfig,Model projectModel,bool insertEdgeToFinishNode)
		{
			pathDuration.paths = new Dictionary<Path, TimeParetoDataCollecter.PathDurationValue>();
			
			// Total share of the outcomes covered by the tracked paths, stored so reports can show
			// how much the pareto represents.
			double percentageSum = 0.0;
			
			for(int i=0;i<bayesianResult.path_pareto.Length;i++)
			{
				Risk.Result.Path currentPath = bayesianResult.path_pareto[i];
				
				percentageSum += currentPath.percentage;
				
				// Path is used as a dictionary key. If two results map to equal paths, Add throws.
				Path modelPath = CreatePath(currentPath,projectModel,insertEdgeToFinishNode);
				TimeParetoDataCollecter.PathDurationValue pathDur = new TimeParetoDataCollecter.PathDurationValue();
				//Milde assumption about the size of double-array..
				pathDur.duration = new List<double>(riskConfig.time_simulation.iterations);
				pathDur.plannedDuration = GetPathPlannedDuration(projectModel,modelPath);
				
				pathDuration.paths.Add(modelPath,pathDur);
			}
			
			pathDuration.percentageRepresented = percentageSum;
		}
		/// <summary>
		/// Fills the entity values based on the bayesian simulation..
		/// </summary>
		/// <param name="bayesianResult">The bayesian result.</param>
		/// <param name="entityDuration">Duration of the entity.</param>
		/// <param name="riskConfig">The risk config.</param>
		/// <param name="projectModel">The project model.</param>
		private void FillBayesianEntities(RiskResult bayesianResult, TimeParetoDataCollecter.EntitySetDurationValue entityDuration,RiskConfig riskConfig,Model projectModel)
		{
			entityDuration.tasks = new Dictionary<Selledor.Baseline.ProjectModel.Task, TimeParetoDataCollecter.TaskDurationValue>();
			entityDuration.externalRisks = new Dictionary<ExternalRisk, TimeParetoDataCollecter.ExternalRiskFactorValue>();
			//keep track of percentage
			double percentageSum = 0.0;
			// A single map holds entities from both paretos; the flags record which pareto each
			// belongs to. Variance entries reuse an existing value object and only set
			// forVariancePareto.
			int i=0;
			if(bayesianResult.entity_pareto != null)
			{
				for(;i<bayesianResult.entity_pareto.Length;i++)
				{
					Risk.Result.Entity simEntity = bayesianResult.entity_pareto[i];
					percentageSum += simEntity.percentage;
					
					if(simEntity.type == Risk.Result.EntityType.Task)
					{
						//Create the model object
						Guid id = new Guid(simEntity.id);
						Selledor.Baseline.ProjectModel.Task modelTask = projectModel.projectDigest.guidToTask[id];
						//Create the value object
						TimeParetoDataCollecter.TaskDurationValue dur = new TimeParetoDataCollecter.TaskDurationValue();
						//Assume a milde array size
						dur.duration = new List<double>(riskConfig.time_simulation.iterations);
						dur.forEntityPareto = true;
						
						entityDuration.tasks.Add(modelTask,dur);
					}
					else
					{
						//Create the model object
						Guid id = new Guid(simEntity.id);
						ExternalRisk modelRisk = projectModel.projectDigest.guidToExternalRisk[id];
						
						//Create the value object
						TimeParetoDataCollecter.ExternalRiskFactorValue dur = new TimeParetoDataCollecter.ExternalRiskFactorValue();
						//Create the task dictionary, which will be filled with the tasks affected later
						dur.tasksAffected = new Dictionary<Selledor.Baseline.ProjectModel.Task, TimeParetoDataCollecter.TaskExternalRiskValue>();
						//Assume a milde array size
						dur.extRiskFactor = new List<double>(riskConfig.time_simulation.iterations);
						dur.forEntityPareto = true;
						
						entityDuration.externalRisks.Add(modelRisk,dur);
					}
				}
			}
			
			entityDuration.entityParetoPercentage = percentageSum;
			//Do the same for the variance..
			percentageSum = 0.0;
			i=0;
			if(bayesianResult.variance_pareto != null)
			{
				for(;i<bayesianResult.variance_pareto.Length;i++)
				{
					Risk.Result.Entity simEntity = bayesianResult.variance_pareto[i];
					percentageSum += simEntity.percentage;
					
					if(simEntity.type == Risk.Result.EntityType.Task)
					{
						//Create the model object
						Guid id = new Guid(simEntity.id);
						Selledor.Baseline.ProjectModel.Task modelTask = projectModel.projectDigest.guidToTask[id];
						//Check if its already found
						//Create the value object
						
						if(!entityDuration.tasks.ContainsKey(modelTask))
						{
							//Add forVariancePareto here.. We don't know yet if it's also in the entity pareto
							TimeParetoDataCollecter.TaskDurationValue dur = new TimeParetoDataCollecter.TaskDurationValue();
							//Assume a milde array size
							dur.duration = new List<double>(riskConfig.time_simulation.iterations);
							entityDuration.tasks.Add(modelTask,dur);
						}
						
						entityDuration.tasks[modelTask].forVariancePareto = true;
					}
					else
					{
						//Create the model object
						Guid id = new Guid(simEntity.id);
						ExternalRisk modelRisk = projectModel.projectDigest.guidToExternalRisk[id];
						
						//Check if the risk is already found
						if(!entityDuration.externalRisks.ContainsKey(modelRisk))
						{
							//Create the value object
							TimeParetoDataCollecter.ExternalRiskFactorValue dur = new TimeParetoDataCollecter.ExternalRiskFactorValue();
							//Create the task dictionary, which will be filled with the tasks affected later
							dur.tasksAffected = new Dictionary<Selledor.Baseline.ProjectModel.Task, TimeParetoDataCollecter.TaskExternalRiskValue>();
							//Assume a milde array size
							dur.extRiskFactor = new List<double>(riskConfig.time_simulation.iterations);
						
							entityDuration.externalRisks.Add(modelRisk,dur);
						}
						
						entityDuration.externalRisks[modelRisk].forVariancePareto = true;
						
					}
				}
			}
			
			entityDuration.varianceParetoPercentage = percentageSum;
		}
		/// <summary>
		/// Fills the external risks for the entity pareto simulation...FROM MCINDEX
		/// </summary>
		/// <param name="entityDurationValue">The entity duration value.</param>
		/// <param name="entityValue">The entity value.</param>
		/// <param name="riskConfig">The risk config.</param>
		/// <param name="projectModel">The project model.</param>
		private void FillBayesianExternalRisks(TimeParetoDataCollecter.EntitySetDurationValue entityDurationValue,MCIndexDataCollecter.TaskSetValue entityValue, RiskConfig riskConfig, Model projectModel)
		{//Iterate all tasks
			foreach(KeyValuePair<Selledor.Baseline.ProjectModel.Task,ProjectDigest.TaskValue> pair in projectModel.projectDigest.taskDigest)
			{
				Selledor.Baseline.ProjectModel.Task modelTask = pair.Key;
				//Get all risks from all levels
				ExternalRiskAssociation[] allRisks = pair.Value.extTimeRiskAssoc;//External risks of the task
				//include the rest....
				List<ExternalRiskAssociation> wbsTaskRisks = new List<ExternalRiskAssociation>(projectModel.projectDigest.WBSLevelTimeRiskDigest);
				// Appends the WBS-level risk associations after the task's own ones, so every task
				// is checked against both.
				int uglyAnnoyingIndex = allRisks.Length;
				Array.Resize(ref allRisks,uglyAnnoyingIndex+wbsTaskRisks.Count);
				wbsTaskRisks.CopyTo(allRisks,uglyAnnoyingIndex);
				
				//This one will be filled if the task should be added..
				//If a task has a risk which is already in the entity Duration,,then there is need to put this task to the values..
				bool taskAffected = false;
				
				for(int i=0;i<allRisks.Length;i++)
				{
					TimeParetoDataCollecter.ExternalRiskFactorValue riskForTask;
					if(entityDurationValue.externalRisks.TryGetValue(allRisks[i].ExternalRisk,out riskForTask))
					{
						//Distrubução collecter
						TimeParetoDataCollecter.TaskExternalRiskValue duration = new TimeParetoDataCollecter.TaskExternalRiskValue();
						duration.taskDuration = new List<double>(riskConfig.time_simulation.iterations);
						duration.taskDurationWithRiskInfluence = new List<double>(riskConfig.time_simulation.iterations);
						duration.taskRiskAssociation = allRisks[i];
						
						//Add the task to the external risk
						riskForTask.tasksAffected.Add(modelTask,duration);
						//This task is used..
						taskAffected = true;
					}
				}
				
				//is there need to add the task? have some risks been found with this task which already got it to the entity pareto?
				if(taskAffected && !entityValue.tasks.ContainsKey(modelTask))
				{
					//Add it, there is not need to follow any influential..
					MCIndexDataCollecter.TaskSetValue taskVal = new MCIndexDataCollecter.TaskSetValue();
					// Registers the task in the MC index set with a value of 0 so that its
					// generator data is tracked.
					entityValue.tasks.Add(modelTask,0);
				}
			}
		}
		
		/// <summary>
		/// Same as the above. But instead usign a client defined parameter for defining the influential tasks the sets of influntial tasks are used, because of path- and variance simulations
		/// </summary>
		/// <param name="entityDurationValue"></param>
		/// <param name="entityValue"></param>
		/// <param name="riskConfig"></param>
		/// <param name="projectModel"></param>
		/// <param name="influentialTasks"></param>
		private void FillBayesianExternalRisks(TimeParetoDataCollecter.EntitySetDurationValue entityDurationValue,MCIndexDataCollecter.TaskSetValue entityValue, RiskConfig riskConfig, Model projectModel,ISet<Selledor.Baseline.ProjectModel.Task> influentialTasks)
		{
			foreach(Selledor.Baseline.ProjectModel.Task modelTask in influentialTasks)
			{
				//Get all risks from all levels
				ExternalRiskAssociation[] allRisks = projectModel.projectDigest.taskDigest[modelTask].extTimeRiskAssoc;//External risks of the task
				//include the rest....
				List<ExternalRiskAssociation> wbsTaskRisks = new List<ExternalRiskAssociation>(projectModel.projectDigest.WBSLevelTimeRiskDigest);
				int uglyAnnoyingIndex = allRisks.Length;
				Array.Resize(ref allRisks,uglyAnnoyingIndex+wbsTaskRisks.Count);
				wbsTaskRisks.CopyTo(allRisks,uglyAnnoyingIndex);
				
				//This one will be filled if the task should be added..
				//If a task has a risk which is already in the entity Duration,,then there is need to put this task to the values..
				bool taskAffected = false;
				
				for(int i=0;i<allRisks.Length;i++)
				{
					TimeParetoDataCollecter.ExternalRiskFactorValue riskForTask;
					if(entityDurationValue.externalRisks.TryGetValue(allRisks[i].ExternalRisk,out riskForTask))
					{
						//Distrubução collecter
						TimeParetoDataCollecter.TaskExternalRiskValue duration = new TimeParetoDataCollecter.TaskExternalRiskValue();
						duration.taskDuration = new List<double>(riskConfig.time_simulation.iterations);
						duration.taskDurationWithRiskInfluence = new List<double>(riskConfig.time_simulation.iterations);
						duration.taskRiskAssociation = allRisks[i];
						
						//Add the task to the external risk
						riskForTask.tasksAffected.Add(modelTask,duration);
						//This task is used..
						taskAffected = true;
					}
				}
				
				//is there need to add the task? have some risks been found with this task which already got it to the entity pareto?
				if(taskAffected && !entityValue.tasks.ContainsKey(modelTask))
				{
					//Add it, there is not need to follow any influential..
					MCIndexDataCollecter.TaskSetValue taskVal = new MCIndexDataCollecter.TaskSetValue();
					entityValue.tasks.Add(modelTask,0);
				}
			}
		}
	}
}
