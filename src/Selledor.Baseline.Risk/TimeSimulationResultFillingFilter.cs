/*
 * Turns the samples gathered by the time Monte Carlo simulation into the result object. Initialize
 * pulls the config, collectors, node maps and result adapter from model properties. Apply then
 * builds a RiskResult for the project end node and for each milestone, task and summary listed in
 * the config, and Finish drops the references. GenerateRiskResult computes the mean, the variance
 * and the optional histogram and percentiles from a node's sorted duration samples, then calls
 * whichever Pareto builders the config enables. Each Pareto builder turns occurrence counts or
 * variances into shares, rescales them where needed, and sorts them from largest to smallest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using Task = Selledor.Baseline.ProjectModel.Task;
using Milestone = Selledor.Baseline.ProjectModel.Milestone;
using EntityType = Selledor.Baseline.Risk.Result.EntityType;

namespace Selledor.Baseline.Risk
{
    class TimeSimulationResultFillingFilter : MonteCarloResultFilter
    {
        /// <summary>
        /// Maps milestones and task step markers to their graph nodes, so Apply can find the node
        /// whose samples describe each configured entity.
        /// </summary>
        private IDictionary<RelationshipAnchor, Node> relAnchors2Nodes;
        /// <summary>
        /// Keyed by the summary id parsed from the config; it gives the node that stands for that
        /// summary.
        /// </summary>
        private IDictionary<Guid, Node> summaryTargetToNodeMap;
        private RiskConfig riskConfig;
        /// <summary>
        /// Holds the duration samples for each node. Apply treats the length of the end node's list
        /// as the number of completed iterations.
        /// </summary>
        private TimeDataCollecter collecter;
        /// <summary>
        /// Supplies per-node counts of how often each path and task was critical. The critical
        /// path, critical task and entity Paretos use them.
        /// </summary>
        private MCIndexDataCollecter mcIndexCollecter;
        /// <summary>
        /// Supplies per-node path and entity duration data for the path, entity and variance
        /// Paretos.
        /// </summary>
        private TimeParetoDataCollecter paretoCollecter;
        private IResultTimeAdapter resultTimeAdapter;

        /// <summary>
        /// Every property is read by key, so the filters that store these values must have run
        /// before this one. Apply depends on all of them.
        /// </summary>
        public override void Initialize(Model projectModel)
        {
            riskConfig = (RiskConfig)projectModel.modelProperty["riskSimulationConfig"];
            collecter = (TimeDataCollecter)projectModel.modelProperty["timeSimulationCollecter"];
            mcIndexCollecter = (MCIndexDataCollecter)projectModel.modelProperty["montecarloIndexDataCollecter"];
            paretoCollecter = (TimeParetoDataCollecter)projectModel.modelProperty["paretoDataCollecter"];
            relAnchors2Nodes = (IDictionary<RelationshipAnchor, Node>)projectModel.modelProperty["relanchorsToNodesDictionary"];
            summaryTargetToNodeMap = (IDictionary<Guid, Node>)projectModel.modelProperty["summaryTargetToNodeMap"];
            resultTimeAdapter = (IResultTimeAdapter)projectModel.modelProperty["resultAdapter"];
        }

        public override void Apply(Model projectModel)
        {
            // The result member comes from MonteCarloResultFilter. Each Apply replaces any earlier
            // TimeRiskResult with a new one.
            result.time_risk_result = new TimeRiskResult();

            // The WBS root start becomes the base date of every RiskResult built below. The cast
            // requires GetRealDate to yield a DateTime here.
            DateTime baseLineStartDate = (DateTime)projectModel.project.WbsSummaryRoot.Start.GetRealDate();

            // The last node in topological order is taken as the project end node whose samples
            // describe the whole project.
            Node targetNode = ((Node[])projectModel.graphModel.topologicalOrder)[((Node[])projectModel.graphModel.topologicalOrder).Length - 1];
            // The completed count is the number of samples recorded for the end node. finished is
            // true only when it matches the configured count; for example, 800 samples against
            // 1000 configured gives false.
            int iterations = collecter.nodesDurationData[targetNode].Count;


            result.time_risk_result.iterations = iterations;
            result.time_risk_result.total_iterations = riskConfig.time_simulation.iterations;
            result.time_risk_result.total_iterationsSpecified = true;
            result.time_risk_result.finished = (riskConfig.time_simulation.iterations == iterations);

            result.time_risk_result.project_duration = this.GenerateRiskResult(targetNode, riskConfig.time_simulation.base_config, baseLineStartDate, riskConfig.time_simulation.paretto_size);


            // Each optional section is skipped when its config array is null, which leaves the
            // matching result array unset.
            if (riskConfig.time_simulation.milestones_config != null)
            {
                result.time_risk_result.milestones_duration = new MilestoneResult[riskConfig.time_simulation.milestones_config.Length];
                for (int i = 0; i < result.time_risk_result.milestones_duration.Length; i++)
                {
                    // The Guid constructor throws on a malformed id, and the milestone must be
                    // present in both the digest and the anchor map.
                    Guid mlid = new Guid(riskConfig.time_simulation.milestones_config[i].id);
                    Milestone milestone = projectModel.projectDigest.guidToMilestone[mlid];
                    Node mlNode = relAnchors2Nodes[milestone];

                    result.time_risk_result.milestones_duration[i] = new MilestoneResult();
                    result.time_risk_result.milestones_duration[i].id = riskConfig.time_simulation.milestones_config[i].id;
                    result.time_risk_result.milestones_duration[i].result = this.GenerateRiskResult(mlNode, riskConfig.time_simulation.milestones_config[i].config, baseLineStartDate, riskConfig.time_simulation.paretto_size);

                }
            }

            if (riskConfig.time_simulation.tasks_config != null)
            {
                result.time_risk_result.tasks_duration = new TaskResult[riskConfig.time_simulation.tasks_config.Length];
                for (int i = 0; i < result.time_risk_result.tasks_duration.Length; i++)
                {
                    Guid tid = new Guid(riskConfig.time_simulation.tasks_config[i].id);
                    Task task = projectModel.projectDigest.guidToTask[tid];
                    // A task's result is read at the node of its last step marker, so the task
                    // needs at least one marker; an empty list gives index -1.
                    Node taskNode = relAnchors2Nodes[task.StepMarkers[task.StepMarkers.Count - 1]];

                    result.time_risk_result.tasks_duration[i] = new TaskResult();
                    result.time_risk_result.tasks_duration[i].id = riskConfig.time_simulation.tasks_config[i].id;
                    result.time_risk_result.tasks_duration[i].result = this.GenerateRiskResult(taskNode, riskConfig.time_simulation.tasks_config[i].config, baseLineStartDate, riskConfig.time_simulation.paretto_size);

                }
            }

            if (riskConfig.time_simulation.summaries_config != null)
            {
                result.time_risk_result.summaries_duration = new SummaryResult[riskConfig.time_simulation.summaries_config.Length];
                for (int i = 0; i < result.time_risk_result.summaries_duration.Length; i++)
                {
                    // Summaries are found through the summary map rather than the anchor map used
                    // for milestones and tasks.
                    Node summNode = summaryTargetToNodeMap[new Guid(riskConfig.time_simulation.summaries_config[i].id)];
                    
                    // The Pareto flags are cleared on the config object itself. A summary result
                    // therefore never carries Pareto data, and the cleared flags stay in
                    // riskConfig after Apply returns.
                    riskConfig.time_simulation.summaries_config[i].config.path_pareto = false;
                    riskConfig.time_simulation.summaries_config[i].config.critical_path_pareto = false;
                    riskConfig.time_simulation.summaries_config[i].config.entity_pareto = false;
                    riskConfig.time_simulation.summaries_config[i].config.critical_task_pareto = false;
                    riskConfig.time_simulation.summaries_config[i].config.variance_pareto = false;

                    result.time_risk_result.summaries_duration[i] = new SummaryResult();
                    result.time_risk_result.summaries_duration[i].id = riskConfig.time_simulation.summaries_config[i].id;
                    result.time_risk_result.summaries_duration[i].result = this.GenerateRiskResult(summNode, riskConfig.time_simulation.summaries_config[i].config, baseLineStartDate, riskConfig.time_simulation.paretto_size);

                }
            }
        }

        /// <summary>
        /// Drops the references that Apply uses, so Initialize must run again before another Apply.
        /// </summary>
        public override void Finish()
        {
            this.riskConfig = null;
            this.collecter = null;
            this.mcIndexCollecter = null;
            this.paretoCollecter = null;
            this.summaryTargetToNodeMap = null;
            this.resultTimeAdapter = null;
        }

        /// <summary>
        /// Builds one RiskResult from a node's samples. paretoMaxSize caps only the critical path
        /// and critical task lists; the path, entity and variance Paretos keep every entry.
        /// </summary>
        private RiskResult GenerateRiskResult(Node targetNode, SimulationConfig config, DateTime baseDate, int paretoMaxSize)
        {
            RiskResult result = new RiskResult();
            result.calculation_method = resultTimeAdapter.CalculationMethod();

            result.base_date = baseDate;
            result.base_dateSpecified = true;
            result.planned_duration = (long)targetNode.plannedPathWeight;
            double[] samplesArray = (double[])collecter.nodesDurationData[targetNode].ToArray();
            // Sorting happens before any statistic is taken, so Histogram and Percentiles receive
            // the samples in ascending order.
            Array.Sort<double>(samplesArray);

            result.mean = StatisticsUtils.Mean(samplesArray);
            result.variance = StatisticsUtils.Variance(samplesArray);

            if (config.histogram)
            {
                result.histogram = StatisticsUtils.Histogram(samplesArray, result.variance);
            }

            if (config.percentiles)
            {
                double[] perc = StatisticsUtils.Percentiles(samplesArray);
                // Each percentile value becomes its own RiskResultPercentile, in the order that
                // Percentiles returned them.
                RiskResultPercentile[] percentiles = Array.ConvertAll(perc, perc1 => new RiskResultPercentile() { value = perc1 });
                result.percentiles = percentiles;
            }

            if (config.critical_path_pareto)
            {
                // Each enabled Pareto flag requires the matching collector to hold an entry for
                // this node.
                result.critical_path_pareto = this.GenerateCriticalPathPareto((MCIndexDataCollecter.PathSetValue)mcIndexCollecter.nodesPathData[targetNode], paretoMaxSize);
            }

            if (config.path_pareto)
            {
                result.path_pareto = this.GeneratePathPareto((MCIndexDataCollecter.PathSetValue)mcIndexCollecter.nodesPathData[targetNode], (TimeParetoDataCollecter.PathSetDurarionValue)paretoCollecter.nodesPathDurationData[targetNode]);
            }

            if (config.critical_task_pareto)
            {
                result.critical_task_pareto = this.GenerateCriticalTaskPareto((MCIndexDataCollecter.TaskSetValue)mcIndexCollecter.nodesTaskData[targetNode], paretoMaxSize);
            }

            if (config.entity_pareto)
            {
                // The entity Pareto divides by the node's critical path count, not by its critical
                // task count.
                result.entity_pareto = this.GenerateEntityPareto(
                    (MCIndexDataCollecter.TaskSetValue)mcIndexCollecter.nodesTaskData[targetNode],
                    (TimeParetoDataCollecter.EntitySetDurationValue)paretoCollecter.nodesTaskDurationData[targetNode],
                    ((MCIndexDataCollecter.PathSetValue)mcIndexCollecter.nodesPathData[targetNode]).criticalPathQuantity);
            }

            if (config.variance_pareto)
            {
                result.variance_pareto = this.GenerateVarianceEntityPareto(
                    (TimeParetoDataCollecter.EntitySetDurationValue)paretoCollecter.nodesTaskDurationData[targetNode]);
            }

            return result;
        }

        /// <summary>
        /// Ranks the paths that were critical at this node by their share of critical occurrences.
        /// For example, a path counted 30 times against a criticalPathQuantity of 120 gets 0.25.
        /// Paths are sorted largest first and the array is cut to maxSize, so only the top entries
        /// remain.
        /// </summary>
        private Result.Path[] GenerateCriticalPathPareto(MCIndexDataCollecter.PathSetValue pathSetValue, int maxSize)
        {
            Result.Path[] paths = new Result.Path[pathSetValue.paths.Keys.Count];

            int k = 0;
            foreach (Path path in pathSetValue.paths.Keys)
            {
                paths[k] = new Result.Path();
                int ociq = pathSetValue.paths[path];
                List<AnchorReference> refList = ModelUtils.CreateAnchorReferenceList(path);
                paths[k].anchor_reference = refList.ToArray();
                // Casting ociq to double keeps the division in floating point instead of
                // truncating to zero.
                paths[k].percentage = ((double)ociq / pathSetValue.criticalPathQuantity);
                k++;
            }

            // Negating the comparison sorts in descending order of percentage.
            Array.Sort<Result.Path>(paths, (Result.Path p1, Result.Path p2) => -p1.percentage.CompareTo(p2.percentage));

            if (paths.Length > maxSize)
            {
                Array.Resize(ref paths, maxSize);
            }
            return paths;
        }


        /// <summary>
        /// Weights each critical path that also has duration data by its duration variance times
        /// its critical share. The weights are then rescaled to sum to
        /// pathsDuration.percentageRepresented; for example, weights 2 and 6 with
        /// percentageRepresented 0.8 become 0.2 and 0.6.
        /// </summary>
        private Result.Path[] GeneratePathPareto(MCIndexDataCollecter.PathSetValue pathSetValue, TimeParetoDataCollecter.PathSetDurarionValue pathsDuration)
        {
            List<Result.Path> pathsTemp = new List<Result.Path>();
            // totalPercentage sums the raw weights for the rescale below. actualPercentage adds up
            // the critical shares of the paths that are kept.
            double totalPercentage = 0;
            double actualPercentage = 0;
            foreach (Path path in pathSetValue.paths.Keys)
            {
                TimeParetoDataCollecter.PathDurationValue pathDuration;
                //  If we found the path data, we must transform it to Pareto Path
                if (pathsDuration.paths.TryGetValue(path, out pathDuration))
                {
                    int ociq = pathSetValue.paths[path];

                    List<AnchorReference> refList = ModelUtils.CreateAnchorReferenceList(path);
                    Result.Path p = new Result.Path();
                    p.anchor_reference = refList.ToArray();

                    double actualPath4fullGraph = (double)ociq / pathSetValue.criticalPathQuantity;
                    actualPercentage = actualPercentage + actualPath4fullGraph;
                    // A path that is critical half the time and has a duration variance of 4 gets
                    // a raw weight of 2.
                    double pathStDev = StatisticsUtils.Variance(pathDuration.duration.ToArray());

                    p.percentage = pathStDev * actualPath4fullGraph;
                    totalPercentage = totalPercentage + p.percentage;

                    // Declaring totalFrequency as double keeps both divisions below in floating
                    // point. When neither counter moved, the path is split evenly, 0.5 and 0.5.
                    double totalFrequency = pathDuration.moreThanPlannedTimes + pathDuration.lessThanPlannedTimes;
                    if (totalFrequency > 0)
                    {
                        p.negative_percentage = (pathDuration.moreThanPlannedTimes / totalFrequency);
                        p.positive_percentage = (pathDuration.lessThanPlannedTimes / totalFrequency);
                    }
                    else
                    {
                        p.negative_percentage = 0.5;
                        p.positive_percentage = 0.5;
                    }

                    pathsTemp.Add(p);
                }
            }

            foreach (Result.Path p in pathsTemp)
            {
                // After rescaling, the negative and positive fractions become parts of the path's
                // own percentage. With percentage 0.6 and 3 of 4 runs over plan, negative is 0.45
                // and positive is 0.15. If every raw weight is zero, the division yields NaN.
                p.percentage = (p.percentage / totalPercentage) * pathsDuration.percentageRepresented;
                p.negative_percentage *= p.percentage;
                p.positive_percentage *= p.percentage;
            }

            Result.Path[] paths = pathsTemp.ToArray();
            Array.Sort<Result.Path>(paths, (Result.Path p1, Result.Path p2) => -p1.percentage.CompareTo(p2.percentage));

            return paths;
        }


        /// <summary>
        /// Ranks tasks by the fraction of critical-task occurrences each one accounts for; for
        /// example, 15 of 60 gives 0.25. The tasks are then sorted largest first and at most
        /// maxSize entries are kept.
        /// </summary>
        private Entity[] GenerateCriticalTaskPareto(MCIndexDataCollecter.TaskSetValue taskSetValue, int maxSize)
        {
            List<Entity> entities = new List<Entity>();

            foreach (Task task in taskSetValue.tasks.Keys)
            {
                Entity en = new Entity();
                
                int ociq = taskSetValue.tasks[task];

                en.type = EntityType.Task;
                en.id = task.Id.ToString();
                en.name = task.Name;
                en.percentage = (double)ociq / taskSetValue.criticalTasksQuantity;
                entities.Add(en);
            }

            Entity[] sortedEntities = entities.ToArray();
            Array.Sort<Entity>(sortedEntities, (Entity e1, Entity e2) => -e1.percentage.CompareTo(e2.percentage));

            if (sortedEntities.Length > maxSize)
            {
                Array.Resize(ref sortedEntities, maxSize);
            }


            return sortedEntities;
        }

        /// <summary>
        /// Builds the entity Pareto from critical tasks and external risks flagged forEntityPareto,
        /// each weighted by how often it lay on a critical path. All weights are rescaled to sum to
        /// taskDurations.entityParetoPercentage and sorted largest first, with no size cap.
        /// </summary>
        private Entity[] GenerateEntityPareto(MCIndexDataCollecter.TaskSetValue taskSetValue, TimeParetoDataCollecter.EntitySetDurationValue taskDurations, int criticalPathQuantity)
        {
            List<Entity> entities = new List<Entity>();
            double totalPercentage = 0;

            //  Calculation of the percentaje for each Critical Task
            foreach (Task task in taskSetValue.tasks.Keys)
            {
                TimeParetoDataCollecter.TaskDurationValue taskDuration;
                // A task needs both a duration record and the forEntityPareto flag; critical tasks
                // without duration data are left out.
                if (taskDurations.tasks.TryGetValue(task, out taskDuration) && taskDuration.forEntityPareto)
                {
                    Entity en = new Entity();

                    int ociq = taskSetValue.tasks[task];

                    en.type = EntityType.Task;
                    en.id = task.Id.ToString();
                    en.name = task.Name;
                    // The weight is critical share times duration variance. A task critical in 40
                    // of 100 critical paths with variance 5 weighs 2.
                    double actualPath = (double)ociq / (double)criticalPathQuantity;
                    double taskStDev = StatisticsUtils.Variance(taskDuration.duration.ToArray());
                    en.percentage = actualPath * taskStDev;
                    totalPercentage = totalPercentage + en.percentage;

                    double totalFrequency = taskDuration.lessThanPlannedTimes + taskDuration.moreThanPlannedTimes;
                    if (totalFrequency > 0)
                    {
                        en.positive_percentage = (taskDuration.lessThanPlannedTimes / totalFrequency);
                        en.negative_percentage = (taskDuration.moreThanPlannedTimes / totalFrequency);
                    }
                    else
                    {
                        en.positive_percentage = 0.5;
                        en.negative_percentage = 0.5;
                    }

                    entities.Add(en);

                }
            }
            //  Calculation of the percentaje for each Critical External risks
            foreach (KeyValuePair<ExternalRisk, TimeParetoDataCollecter.ExternalRiskFactorValue> pair in taskDurations.externalRisks)
            {
                if (pair.Value.forEntityPareto)
                {
                    Entity en = new Entity();
                    en.type = EntityType.External;
                    en.id = pair.Key.Id.ToString();
                    en.name = pair.Key.Name;

                    TimeParetoDataCollecter.ExternalRiskFactorValue riskValue = pair.Value;

                    IDictionary<Task, TimeParetoDataCollecter.TaskExternalRiskValue> tasksAffected = riskValue.tasksAffected;

                    // An external risk's weight sums, over the tasks it affects, the square of the
                    // factor's coefficient of variation times the task's mean duration, each
                    // scaled by that task's critical share. For example, a factor standard
                    // deviation of 0.1, a factor mean of 1.0 and a task mean of 20 give
                    // (0.1×20/1.0)² = 4.
                    double absurdStdDev = Math.Sqrt(StatisticsUtils.Variance(riskValue.extRiskFactor.ToArray()));
                    double absurdMean = StatisticsUtils.Mean(riskValue.extRiskFactor.ToArray());
                    double allTasksAffectedFrecuency = 0;
                    foreach (KeyValuePair<Task, TimeParetoDataCollecter.TaskExternalRiskValue> taskValues in tasksAffected)
                    {
                        TimeParetoDataCollecter.TaskExternalRiskValue taskValue = taskValues.Value;
                        double taskMean = StatisticsUtils.Mean(taskValue.taskDuration.ToArray());
                        double taskAbsurdTaskStDev = Math.Pow((absurdStdDev * taskMean) / absurdMean, 2);
                        // The task is looked up directly in taskSetValue.tasks, so each affected
                        // task must have a critical count there.
                        double actualPath = (double)taskSetValue.tasks[taskValues.Key] / (double)criticalPathQuantity;
                        double taskPercentage = actualPath * taskAbsurdTaskStDev;
                        en.percentage = en.percentage + taskPercentage;
                        // The positive and negative counts are weighted by the same critical share
                        // as the total, so the division below gives criticality-weighted fractions
                        // across all affected tasks.
                        allTasksAffectedFrecuency = allTasksAffectedFrecuency + (taskValue.lessThanPlannedTimes + taskValue.moreThanPlannedTimes)*actualPath;
                        en.positive_percentage = en.positive_percentage + taskValue.lessThanPlannedTimes * actualPath;
                        en.negative_percentage = en.negative_percentage + taskValue.moreThanPlannedTimes * actualPath;
                    }
                    totalPercentage = totalPercentage + en.percentage;
                    if (allTasksAffectedFrecuency > 0)
                    {
                        en.positive_percentage = (en.positive_percentage / allTasksAffectedFrecuency);
                        en.negative_percentage = (en.negative_percentage / allTasksAffectedFrecuency);
                    }
                    else
                    {
                        en.positive_percentage = 0.5;
                        en.negative_percentage = 0.5;
                    }

                    entities.Add(en);
                }
            }

            foreach (Entity en in entities)
            {
                // Rescaling turns raw weights into shares of entityParetoPercentage, and the
                // positive and negative fractions into parts of that share. A zero total weight
                // makes every percentage NaN.
                en.percentage = (en.percentage / totalPercentage) * taskDurations.entityParetoPercentage;
                en.positive_percentage *= en.percentage;
                en.negative_percentage *= en.percentage;
            }

            Entity[] paretoEntities = entities.ToArray();

            Array.Sort<Entity>(paretoEntities, (Entity e1, Entity e2) => -e1.percentage.CompareTo(e2.percentage));

            return paretoEntities;
        }

        /// <summary>
        /// Builds the variance Pareto like the entity Pareto but without weighting by criticality.
        /// Every task in the duration data flagged forVariancePareto, and every external risk
        /// flagged forVariancePareto, enters with its raw variance contribution. The shares are
        /// rescaled to sum to varianceParetoPercentage.
        /// </summary>
        private Entity[] GenerateVarianceEntityPareto(TimeParetoDataCollecter.EntitySetDurationValue taskDurations)
        {
            List<Entity> entities = new List<Entity>();
            double totalPercentage = 0;

            //  Calculation of the percentaje for each Task
            foreach (KeyValuePair<Task, TimeParetoDataCollecter.TaskDurationValue> pair in taskDurations.tasks)
            {
                Task task = pair.Key;
                TimeParetoDataCollecter.TaskDurationValue taskDuration = pair.Value;
                if (taskDurations.tasks.TryGetValue(task, out taskDuration) && taskDuration.forVariancePareto)
                {
                    Entity en = new Entity();

                    en.type = EntityType.Task;
                    en.id = task.Id.ToString();
                    en.name = task.Name;
                    double taskStDev = StatisticsUtils.Variance(taskDuration.duration.ToArray());
                    en.percentage = taskStDev;
                    totalPercentage = totalPercentage + en.percentage;

                    double totalFrequency = taskDuration.lessThanPlannedTimes + taskDuration.moreThanPlannedTimes;
                    if (totalFrequency > 0)
                    {
                        en.positive_percentage = (taskDuration.lessThanPlannedTimes / totalFrequency);
                        en.negative_percentage = (taskDuration.moreThanPlannedTimes / totalFrequency);
                    }
                    else
                    {
                        en.positive_percentage = 0.5;
                        en.negative_percentage = 0.5;
                    }

                    entities.Add(en);

                }
            }
            //  Calculation of the percentaje for each External risk
            foreach (KeyValuePair<ExternalRisk, TimeParetoDataCollecter.ExternalRiskFactorValue> pair in taskDurations.externalRisks)
            {
                if (pair.Value.forVariancePareto)
                {
                    Entity en = new Entity();
                    en.type = EntityType.External;
                    en.id = pair.Key.Id.ToString();

                    TimeParetoDataCollecter.ExternalRiskFactorValue riskValue = pair.Value;

                    IDictionary<Task, TimeParetoDataCollecter.TaskExternalRiskValue> tasksAffected = riskValue.tasksAffected;

                    double absurdStdDev = Math.Sqrt(StatisticsUtils.Variance(riskValue.extRiskFactor.ToArray()));
                    double absurdMean = StatisticsUtils.Mean(riskValue.extRiskFactor.ToArray());
                    double allTasksAffectedFrecuency = 0;
                    foreach (KeyValuePair<Task, TimeParetoDataCollecter.TaskExternalRiskValue> taskValues in tasksAffected)
                    {
                        TimeParetoDataCollecter.TaskExternalRiskValue taskValue = taskValues.Value;
                        double taskStdDev = StatisticsUtils.Variance(taskValue.taskDuration.ToArray());
                        double taskMean = StatisticsUtils.Mean(taskValue.taskDuration.ToArray());
                        double taskAbsurdTaskStDev = Math.Pow((absurdStdDev * taskMean) / absurdMean, 2);
                        
                        en.percentage = en.percentage + taskAbsurdTaskStDev;
                        // Unlike the entity Pareto, affected tasks count with weight one here, so
                        // the fractions are plain ratios of the less-than-planned and
                        // more-than-planned counts.
                        allTasksAffectedFrecuency = allTasksAffectedFrecuency + (taskValue.lessThanPlannedTimes + taskValue.moreThanPlannedTimes);
                        en.positive_percentage = en.positive_percentage + taskValue.lessThanPlannedTimes;
                        en.negative_percentage = en.negative_percentage + taskValue.moreThanPlannedTimes;

                    }
                    totalPercentage = totalPercentage + en.percentage;
                    if (allTasksAffectedFrecuency > 0)
                    {
                        en.positive_percentage = (en.positive_percentage / allTasksAffectedFrecuency);
                        en.negative_percentage = (en.negative_percentage / allTasksAffectedFrecuency);
                    }
                    else
                    {
                        en.positive_percentage = 0.5;
                        en.negative_percentage = 0.5;
                    }

                    entities.Add(en);
                }
            }

            foreach (Entity en in entities)
            {
                // value keeps the raw weight from before rescaling, and valueSpecified is set with
                // it, so the result reports both the absolute contribution and its share.
                en.valueSpecified = true;
                en.value = en.percentage;
                en.percentage = (en.percentage / totalPercentage) * taskDurations.varianceParetoPercentage;
                en.positive_percentage *= en.percentage;
                en.negative_percentage *= en.percentage;
            }

            Entity[] paretoEntities = entities.ToArray();

            Array.Sort<Entity>(paretoEntities, (Entity e1, Entity e2) => -e1.percentage.CompareTo(e2.percentage));

            return paretoEntities;
        }


        /// <summary>
        /// In this filter an external risk value counts at its effective value, unchanged.
        /// </summary>
        protected override double ComputeEfectiveCost(ExternalRiskValues externalRiskValue)
        {
            return externalRiskValue.effectiveValue;
        }
    }
}
