using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.ProjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Milestone = Selledor.Baseline.Risk.Config.Milestone;
using Summary = Selledor.Baseline.Risk.Config.Summary;

namespace Selledor.Baseline.Risk.RiskCache
{
    /// <summary>
    /// Class that is able to create project restrictions from portfolio relation and perform simulation
    /// taking care of the restrictions.
    /// </summary>
    public class RestrictedProjectSimulator
    {
        #region Attributes

        /// <summary>
        /// Simulator used to perform the simulation.
        /// </summary>
        private RiskSimulator simulator;

        /// <summary>
        /// Base configuration used to perform simulations.
        /// </summary>
        private RiskConfig configuration;
        #endregion

        #region Properties

        /// <summary>
        /// Configuration that will be used for the simulation.
        /// </summary>
        public RiskConfig Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        /// <summary>
        /// Simulation used to perform the risk simulations.
        /// </summary>
        public RiskSimulator Simulator
        {
            get { return simulator; }
            set { simulator = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Performs a time risk simulation for all the targets restricted with the values found in the restriction values parameters.
        /// </summary>
        /// <param name="project">Project that will be used for the simulation.</param>
        /// <param name="targets">List of targets that will be used in the simulation.</param>
        /// <param name="restrictionsValues">Results used as values for the restrictions.</param>
        /// <returns>Out result for the simulation.</returns>
        public IMultiTargetResult PerformTimeRiskSimulation(ProjectSchema project, ISet<Target> targets, IMultiTargetResult restrictionsValues)
        {
            //Create a result bag and prepare the simulator.
            simulator.ResultBag = new SingleResultBag();
            // The restriction list must be set before the simulation runs; it depends on the
            // project's incoming relationships, which the caller fills beforehand.
            simulator.Restrictions = CreateRestrictionList(project, restrictionsValues);
            // Configuration must be assigned before this call, since the time configuration is
            // copied from it and a null value throws here.
            RiskConfig config = CreateTimeRiskConfiguration(targets);

            simulator.PerformTimeRiskSimulation(project.Project, config);

            // The result bag was replaced at the start of this method, so the consolidated result
            // holds only this run.
            return DecomposeTimeRiskResult(simulator.ResultBag.GetConsolidatedResult(), project.Project.Id);
        }

        /// <summary>
        /// Performs a cost risk simulation for the project.
        /// </summary>
        /// <param name="project">Project that will be used for the simulation.</param>
        /// <returns>Out result for the simulation.</returns>
        public IMultiTargetResult PerformCostRiskSimulation(ProjectSchema project)
        {
            //Create a result bag and prepare the simulator.
            simulator.ResultBag = new SingleResultBag();
            RiskConfig config = CreateCostRiskConfiguration(project);

            simulator.PerformCostRiskSimulation(project.Project, config);

            return DecomposeCostRiskResult(simulator.ResultBag.GetConsolidatedResult(), project.Project.Id);
        }

        /// <summary>
        /// Performs a cashflow risk simulation for the project.
        /// </summary>
        /// <param name="project">Project that will be used for the simulation.</param>
        /// <returns>Out result for the simulation.</returns>
        public IMultiTargetResult PerformCashflowRiskSimulation(ProjectSchema project)
        {
            //Create a result bag and prepare the simulator.
            simulator.ResultBag = new SingleResultBag();
            RiskConfig config = CreateCashflowRiskConfiguration(project);

            simulator.PerformCashflowRiskSimulation(project.Project, config);

            return DecomposeCashflowRiskResult(simulator.ResultBag.GetConsolidatedResult(), project.Project.Id);
        }

        /// <summary>
        /// Decompose the time risk result from the simulator into a targeted result.
        /// </summary>
        /// <param name="resultCollection">Projects result collection.</param>
        /// <param name="projectId">Identifier of the project where the result came from.</param>
        /// <returns>A new multitargeted list indexed by target.</returns>
        private IMultiTargetResult DecomposeTimeRiskResult(ResultCollection resultCollection, System.Guid projectId)
        {
            IMultiTargetResult rtn = new MultiTargetResult();
            // All entries from one simulation share a single local timestamp so they can be told
            // apart from results of other runs.
            DateTime timestamp = DateTime.Now;

            //Project component
            Target project;
            project = new Target();
            project.ProjectId = projectId;
            project.Type = TargetType.Project;
            project.EntityId = projectId;
            // The timestamp is written onto the simulator's own result objects, which are then
            // placed in the returned collection as the same instances.
            resultCollection.time_risk_result.project_duration.timestamp = timestamp;
            rtn.Add(project, resultCollection.time_risk_result.project_duration);

            //Task components
            Target task;
            if (resultCollection.time_risk_result.tasks_duration != null)
            {
                foreach (Baseline.Risk.Result.TaskResult tmp in resultCollection.time_risk_result.tasks_duration)
                {
                    // The task id from the result must parse as a Guid; any other format throws
                    // FormatException.
                    task = new Target(projectId, TargetType.Task, new System.Guid(tmp.id));
                    tmp.result.timestamp = timestamp;
                    rtn.Add(task, tmp.result);
                }
            }

            //Milestone components
            Target milestone;
            if (resultCollection.time_risk_result.milestones_duration != null)
            {
                foreach (Baseline.Risk.Result.MilestoneResult tmp in resultCollection.time_risk_result.milestones_duration)
                {
                    // The milestone id from the result must parse as a Guid; any other format
                    // throws FormatException.
                    milestone = new Target(projectId, TargetType.Milestone, new System.Guid(tmp.id));
                    tmp.result.timestamp = timestamp;
                    rtn.Add(milestone, tmp.result);
                }
            }

            return rtn;
        }

        /// <summary>
        /// Creates the configuration based on the time risk configuration of the simulator.
        /// </summary>
        /// <param name="targets">List of targets that will be needed for the simulation.</param>
        /// <returns>New configuration that will override the base configuration to custom calculate specific targets.</returns>
        private RiskConfig CreateTimeRiskConfiguration(ISet<Target> targets)
        {
            RiskConfig rtn = new RiskConfig();
            rtn.time_simulation = new TimeSimulation();
            rtn.time_simulation.calculation_method = this.Configuration.time_simulation.calculation_method;
            rtn.time_simulation.discard_external_risk = this.Configuration.time_simulation.discard_external_risk;
            rtn.time_simulation.iterations = this.Configuration.time_simulation.iterations;
            // Partial iterations are set one above the total, which keeps the partial step count
            // past the full run; with 1000 iterations this is 1001.
            rtn.time_simulation.partial_iterations = this.Configuration.time_simulation.iterations + 1;
            rtn.time_simulation.paretto_size = this.Configuration.time_simulation.paretto_size;
            rtn.time_simulation.base_config = new SimulationConfig();
            rtn.time_simulation.base_config.wbs_propagate_external_risks = this.Configuration.time_simulation.base_config.wbs_propagate_external_risks;
            // Percentiles are always turned on, whatever the base configuration says, because
            // restrictions built from these results read their percentile values.
            rtn.time_simulation.base_config.percentiles = true;
            rtn.time_simulation.base_config.entity_pareto = true;
            rtn.time_simulation.base_config.path_pareto = true;
            rtn.time_simulation.global_distribution = this.Configuration.time_simulation.global_distribution;

            List<Milestone> milestones = new List<Milestone>();
            List<Baseline.Risk.Config.Task> tasks = new List<Baseline.Risk.Config.Task>();

            Milestone milestone;
            Baseline.Risk.Config.Task task;

            foreach (Target target in targets)
            {
                // Project and summary targets add no entry; project-level results come from the
                // base configuration.
                switch (target.Type)
                {
                    case TargetType.Milestone:
                        milestone = new Milestone();
                        milestone.id = target.EntityId.ToString();
                        milestone.config = new SimulationConfig();
                        milestone.config.wbs_propagate_external_risks = true;
                        milestone.config.percentiles = true;
                        milestones.Add(milestone);
                        break;
                    case TargetType.Task:
                        task = new Baseline.Risk.Config.Task();
                        task.id = target.EntityId.ToString();
                        task.config = new SimulationConfig();
                        task.config.wbs_propagate_external_risks = true;
                        task.config.percentiles = true;
                        tasks.Add(task);
                        break;
                }
            }
            // The arrays are left unset when empty instead of being assigned zero-length arrays.
            if (milestones.Count > 0)
            {
                rtn.time_simulation.milestones_config = milestones.ToArray();
            }
            if (tasks.Count > 0)
            {
                rtn.time_simulation.tasks_config = tasks.ToArray();
            }

            return rtn;
        }

        /// <summary>
        /// Creates a list of restrictions based on the relations of the project and the values thatare found in the 
        /// restrictionValues collection.
        /// </summary>
        /// <param name="project">Project that will be examined for the incoming relations.</param>
        /// <param name="restrictionsValues">Restrictions applied</param>
        /// <returns>List of restrictions for the simulation.</returns>
        private List<Restriction> CreateRestrictionList(ProjectSchema project, IMultiTargetResult restrictionsValues)
        {
            List<Restriction> rtn = new List<Restriction>();

            Target target;
            RiskResult result;
            DateTime date;
            int dif;
            Restriction restriction;

            foreach (Baseline.ProjectModel.IncomingRelationship relation in project.IncomingRelationships)
            {
                target = new Target();
                target.ProjectId = relation.SourcePojectId;
                // For a project-level relation the entity id is the project id, matching how
                // DecomposeTimeRiskResult keys the project target.
                if (!relation.AtProjectLevel)
                {
                    switch (relation.SourceAnchorType)
                    {
                        case AnchorType.Milestone:
                            target.Type = TargetType.Milestone;
                            break;
                        case AnchorType.Task:
                            target.Type = TargetType.Task;
                            break;
                    }
                    target.EntityId = relation.SourceAnchorId;
                }
                else
                {
                    target.Type = TargetType.Project;
                    target.EntityId = target.ProjectId;
                }

                try
                {
                    // Any lookup failure, including a missing key, is reported as
                    // SimulationException naming the target, and the original exception is
                    // dropped.
                    result = restrictionsValues[target];
                }
                catch
                {
                    throw new SimulationException("Can't find a risk result to the target " + target);
                }
                // Project-level relations are looked up, so a missing result still fails the
                // request, but they add no restriction.
                if (!relation.AtProjectLevel)
                {
                    date = project.Project.Start.GetRealDate();
                    // The shift in whole days between this project's start and the date the source
                    // result is measured from; a start 10 days after base_date gives 10, and a
                    // source mean of 40 becomes 30.
                    dif = (int)(date - result.base_date).TotalDays;

                    restriction = new Restriction();
                    restriction.Lag = relation.Lag;
                    restriction.TargetAnchor = relation.TargetAnchor;
                    restriction.Mean = result.mean - dif;
                    restriction.Variance = result.variance;
                    // Percentiles are left unset when the source has none or an empty array.
                    if (result.percentiles != null && result.percentiles.Length >0)
                    {
                        restriction.Percentiles = Array.ConvertAll<RiskResultPercentile, double>(result.percentiles, (RiskResultPercentile percValue) => {
                        return percValue.value;
                        });

                        //If percentiles were not null, adjust them to the days.
                        if (restriction.Percentiles != null)
                        {
                            for (int x = 0; x < restriction.Percentiles.Length; x++)
                            {
                                // Each percentile is shifted by the same day difference as the
                                // mean, so they stay on this project's time axis.
                                restriction.Percentiles[x] = restriction.Percentiles[x] - dif;

                            }
                        }
                        
                    }
                    // A relation date after the project start gives the planned duration in
                    // project working days and a positive day gap; otherwise the planned duration
                    // is 0 and TimeDif is the non-negative number of days the date lies before the
                    // start.
                    if (relation.Date > date)
                    {
                        restriction.PlannedDuration = project.Project.Start.NewTimePoint(relation.Date).AsProjectWorkingDay();
                        restriction.TimeDif = (int)(relation.Date - date).TotalDays;
                    }
                    else
                    {
                        restriction.PlannedDuration = 0;
                        restriction.TimeDif = -(int)(relation.Date - date).TotalDays;
                    }

                    
                    rtn.Add(restriction);
                }
            }

            return rtn;
        }

        /// <summary>
        /// Creates the configuration based on the cost risk configuration of the simulator.
        /// </summary>
        /// <param name="project">Project that will be used.</param>
        /// <returns>A new risk configuration for the simulation.</returns>
        private RiskConfig CreateCostRiskConfiguration(ProjectSchema project)
        {
            RiskConfig rtn = new RiskConfig();
            rtn.cost_simulation = new CostSimulation();
            rtn.cost_simulation.discard_external_risk = this.Configuration.cost_simulation.discard_external_risk;
            rtn.cost_simulation.iterations = this.Configuration.cost_simulation.iterations;
            // Partial iterations are set one above the total, as in the time configuration.
            rtn.cost_simulation.partial_iterations = this.Configuration.cost_simulation.iterations + 1;
            rtn.cost_simulation.paretto_size = this.Configuration.cost_simulation.paretto_size;
            rtn.cost_simulation.base_config = new SimulationConfig();
            rtn.cost_simulation.base_config.wbs_propagate_external_risks = this.Configuration.cost_simulation.base_config.wbs_propagate_external_risks;
            rtn.cost_simulation.base_config.percentiles = true;
            rtn.cost_simulation.global_distribution = this.Configuration.cost_simulation.global_distribution;

            return rtn;
        }

        /// <summary>
        /// Decompose the cost risk result from the simulator into a targeted result.
        /// </summary>
        /// <param name="resultCollection">Projects result collection.</param>
        /// <param name="projectId">Identifier of the project where the result came from.</param>
        /// <returns>A new multitargeted list indexed by target.</returns>
        private IMultiTargetResult DecomposeCostRiskResult(ResultCollection resultCollection, Guid projectId)
        {
            MultiTargetResult rtn = new MultiTargetResult();
            DateTime timestamp = DateTime.Now;

            //Project component
            Target project;
            project = new Target();
            project.ProjectId = projectId;
            project.Type = TargetType.Project;
            project.EntityId = projectId;
            resultCollection.cost_risk_result.project_cost.timestamp = timestamp;
            rtn.Add(project, resultCollection.cost_risk_result.project_cost);

            return rtn;
        }

        /// <summary>
        /// Creates the configuration based on the cashflow risk configuration of the simulator.
        /// </summary>
        /// <param name="project">Project that will be used.</param>
        /// <returns>A new risk configuration for the simulation.</returns>
        private RiskConfig CreateCashflowRiskConfiguration(ProjectSchema project)
        {
            RiskConfig rtn = new RiskConfig();
            rtn.cashflow_simulation = new CashflowSimulation();
            rtn.cashflow_simulation.discard_external_risk = this.Configuration.cashflow_simulation.discard_external_risk;
            rtn.cashflow_simulation.iterations = this.Configuration.cashflow_simulation.iterations;
            // Partial iterations are set one above the total, as in the time configuration.
            rtn.cashflow_simulation.partial_iterations = this.Configuration.cashflow_simulation.iterations + 1;
            rtn.cashflow_simulation.paretto_size = this.Configuration.cashflow_simulation.paretto_size;
            rtn.cashflow_simulation.base_config = new SimulationConfig();
            rtn.cashflow_simulation.base_config.wbs_propagate_external_risks = this.Configuration.cashflow_simulation.base_config.wbs_propagate_external_risks;
            // Exactly two summaries are requested, WBS root first and BBS root second;
            // DecomposeCashflowRiskResult reads results at indexes 0 and 1 and depends on this
            // count.
            rtn.cashflow_simulation.summaries_config = new Summary[2];
            rtn.cashflow_simulation.summaries_config[0] = new Summary();
            rtn.cashflow_simulation.summaries_config[0].id = project.Project.WbsSummaryRoot.Id.ToString();
            rtn.cashflow_simulation.summaries_config[0].config = new SimulationConfig();
            rtn.cashflow_simulation.summaries_config[0].config.wbs_propagate_external_risks = this.Configuration.cashflow_simulation.base_config.wbs_propagate_external_risks;
            rtn.cashflow_simulation.summaries_config[0].config.percentiles = true;
            rtn.cashflow_simulation.summaries_config[1] = new Summary();
            rtn.cashflow_simulation.summaries_config[1].id = project.Project.BbsSummaryRoot.Id.ToString();
            rtn.cashflow_simulation.summaries_config[1].config = new SimulationConfig();
            rtn.cashflow_simulation.summaries_config[1].config.wbs_propagate_external_risks = this.Configuration.cashflow_simulation.base_config.wbs_propagate_external_risks;
            rtn.cashflow_simulation.summaries_config[1].config.percentiles = true;
            rtn.cashflow_simulation.global_distribution = this.Configuration.cashflow_simulation.global_distribution;

            return rtn;
        }

        /// <summary>
        /// Decompose the cashflow risk result from the simulator into a targeted result.
        /// </summary>
        /// <param name="resultCollection">Projects result collection.</param>
        /// <param name="projectId">Identifier of the project where the result came from.</param>
        /// <returns>A new multitargeted list indexed by target.</returns>
        private IMultiTargetResult DecomposeCashflowRiskResult(ResultCollection resultCollection, Guid projectId)
        {
            MultiTargetResult rtn = new MultiTargetResult();
            DateTime timestamp = DateTime.Now;

            Target summary;
            summary = new Target();
            summary.ProjectId = projectId;
            summary.Type = TargetType.Summary;
            // Indexes 0 and 1 assume the simulator returns both requested summaries; fewer throws
            // IndexOutOfRangeException, and an id that is not a Guid throws FormatException.
            summary.EntityId = new System.Guid(resultCollection.cashflow_risk_result.summaries_cashflow[0].id);
            resultCollection.cashflow_risk_result.summaries_cashflow[0].result.timestamp = timestamp;
            rtn.Add(summary, resultCollection.cashflow_risk_result.summaries_cashflow[0].result);

            summary = new Target();
            summary.ProjectId = projectId;
            summary.Type = TargetType.Summary;
            summary.EntityId = new System.Guid(resultCollection.cashflow_risk_result.summaries_cashflow[1].id);
            resultCollection.cashflow_risk_result.summaries_cashflow[1].result.timestamp = timestamp;
            rtn.Add(summary, resultCollection.cashflow_risk_result.summaries_cashflow[1].result);

            return rtn;
        }
        #endregion
    }
}
